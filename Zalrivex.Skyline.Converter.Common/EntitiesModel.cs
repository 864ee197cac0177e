/*
 * Maps the converter's tables through Telerik OpenAccess: the context exposes one queryable per
 * entity class. The entity classes link to each other by Guid ids rather than object references,
 * except that Job also carries its PdfConverter. A context is built either with a given connection
 * string or with the built-in default.
 */
using System;
using System.Linq;
using Telerik.OpenAccess;

#pragma warning disable 1591

namespace Zalrivex.Skyline.Converter.Common
{
	/// <summary>
	/// The converter database: one table per entity below, keyed by the entity's &lt;Name&gt;Id.
	/// </summary>
	public partial class EntitiesModel : OpenAccessContext, IEntitiesModelUnitOfWork
	{
		// Replaced through the (string) overload before any query runs.
		private const string DefaultConnectionString = "data source=localhost;initial catalog=SkylineConverter";

		/// <summary>
		/// Without an argument the context connects with DefaultConnectionString; pass a string to
		/// reach any other server or catalog.
		/// </summary>
		public EntitiesModel()
			: base(DefaultConnectionString)
		{
		}

		public EntitiesModel(string connectionString)
			: base(connectionString)
		{
		}

		/// <summary>
		/// Each property calls GetAll&lt;T&gt; on every read, so each use starts a fresh query that
		/// LINQ operators then narrow before it runs.
		/// </summary>
		public IQueryable<Status> Status => GetAll<Status>();

		public IQueryable<SkylineInstance> SkylineInstances => GetAll<SkylineInstance>();

		public IQueryable<PdfConverter> PdfConverters => GetAll<PdfConverter>();

		public IQueryable<Job> Jobs => GetAll<Job>();

		public IQueryable<Error> Errors => GetAll<Error>();

		public IQueryable<ConversionHistory> ConversionHistories => GetAll<ConversionHistory>();
	}

	public partial class Status
	{
		public Guid StatusId { get; set; }

		public string Name { get; set; }
	}

	public partial class SkylineInstance
	{
		public Guid SkylineInstanceId { get; set; }

		public string SkylineName { get; set; }

		public string SkylineUrl { get; set; }

		public string UploadFolder { get; set; }

		public string DocumentsFolder { get; set; }

		public string ErrorsFolder { get; set; }

		public string UploadedDriverFolder { get; set; }

		public bool Online { get; set; }
	}

	public partial class PdfConverter
	{
		public Guid PdfConverterId { get; set; }

		public string Name { get; set; }

		public string Path { get; set; }

		public int Priority { get; set; }

		public bool Busy { get; set; }

		public bool Online { get; set; }

		/// <summary>
		/// StatusId on converters and jobs holds a Status row's key; Status itself only pairs that
		/// key with a Name.
		/// </summary>
		public Guid StatusId { get; set; }

		public int ServiceStartCount { get; set; }

		/// <summary>
		/// Nullable: null when no start time has been stored.
		/// </summary>
		public DateTime? StartTime { get; set; }
	}

	public partial class Job
	{
		public Guid JobId { get; set; }

		public Guid Guid { get; set; }

		public Guid PdfConverterId { get; set; }

		public string Filename { get; set; }

		/// <summary>
		/// As an int, FileSize holds at most 2,147,483,647.
		/// </summary>
		public int FileSize { get; set; }

		public string FileExtn { get; set; }

		public string OriginalFilename { get; set; }

		public Guid SkylineInstanceId { get; set; }

		public Guid StatusId { get; set; }

		public DateTime SubmittedDate { get; set; }

		public PdfConverter PdfConverter { get; set; }
	}

	public partial class Error
	{
		public Guid ErrorId { get; set; }

		public Guid PdfConverterId { get; set; }

		public Guid SkylineInstanceId { get; set; }

		public string Function { get; set; }

		public string Error1 { get; set; }

		public DateTime Date { get; set; }
	}

	public partial class ConversionHistory
	{
		public Guid ConversionHistoryId { get; set; }

		public Guid PdfConverterId { get; set; }

		public Guid SkylineInstanceId { get; set; }
	}
}

#pragma warning restore 1591
