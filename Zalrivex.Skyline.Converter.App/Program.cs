/*
 * Starts the converter's Windows Forms UI only when no other process holds the named mutex, and
 * otherwise tells the user an instance is already running.
 */
using System;
using System.Windows.Forms;
using Zalrivex.Skyline.Converter.Common;

namespace Zalrivex.Skyline.Converter.App
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			System.Threading.Mutex mutex = new System.Threading.Mutex(false, "SkylinePdfConverterSetup");

			try
			{
				// A zero timeout tests the mutex without blocking, and true means this process now
				// owns it.
				if (mutex.WaitOne(0, false))
				{
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new FormConverter());
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("An instance of the Skyline PDF Converter Setup is already running.");
				}
			}
			finally
			{
				// Runs whether the form exits normally or throws.
				if (mutex != null)
				{
					mutex.Close();
					mutex = null;
				}
			}
		}
	}
}
