namespace DVDSwarm
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Main program class.
	/// </summary>
	internal static class Program
	{
		/// <summary> 
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			// Visual styles must be enabled before any form is created or the controls keep the
			// classic look.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until the main form closes; the STAThread attribute is required for Windows
			// Forms.
			Application.Run(new Form1());
		}
	}
}
