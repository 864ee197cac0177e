namespace Zalrivex.Skyline.Converter.App.WebService {
    
    
    /// <summary>
    /// The website's External.asmx service: the same proxy as the converter service's.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class External : global::Zalrivex.Skyline.Converter.NodeService.WebService.External {
    }
}
