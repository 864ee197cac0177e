/*
 * Holds the converter form's state as static fields, so every FormConverter instance shares the
 * same flags, job, converter node, Skyline instance, task counter, settings dictionary and
 * database context. It also nests JobDetails, a record that carries one job's fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Windows.Forms;
using Zalrivex.Skyline.Converter.Common;
using Telerik.OpenAccess;
using SendGrid.Helpers.Mail;
using SendGrid;
using RedGate.SQLCompare.Engine;
using System.Web;
using HttpUtility = System.Web.HttpUtility;

namespace Zalrivex.Skyline.Converter.App
{
	public partial class FormConverter : Form
	{
		static bool _debugMode = true;
		static bool _pdfConverterServiceRunning = true;
		static bool _emailErrors = true;
		/// <summary>
		/// Starts as Guid.Empty until a document id is stored.
		/// </summary>
		static Guid _lastDocumentId = Guid.Empty;

		static bool _shutdown = false;

		static Job _job = new Job();
		static PdfConverter _node = new PdfConverter();
		static SkylineInstance _skylineInstance = new SkylineInstance();

		// these counts used to manage the flow of tasks
		static int _convertingCount = 0;

		static Dictionary<string, bool> httpSettings = new Dictionary<string, bool>();

		/// <summary>
		/// Created once, when the class is first used, and then shared by all instances.
		/// </summary>
		static EntitiesModel dbContext = new EntitiesModel();

		public static bool DatabaseCreated = false;


		/// <summary>
		/// Only public fields and an empty constructor, so callers fill it field by field.
		/// </summary>
		public class JobDetails
		{
			public string Username;
			public string DocumentName;
			public Guid JobGuid;
			public int FileSize;
			public int StatusId;
			public int SkylineInstanceId;
			public DateTime SubmittedDate; 
			public string SkylineUrl;

			public JobDetails()
			{

			}
		}

	}
}
