namespace Zalrivex.Skyline.Converter.MasterService
{
    public class Global
    {	
    }
}
