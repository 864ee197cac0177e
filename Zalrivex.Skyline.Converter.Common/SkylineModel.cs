/*
 * Declares the DbOperation result values and the unit-of-work interface through which the
 * converter's entity sets are queried. The interface extends Telerik OpenAccess IUnitOfWork. Its
 * Status, SkylineInstances, PdfConverters, Jobs, Errors and ConversionHistories properties are
 * IQueryable, so filters written against them are composed and executed by the implementing
 * context.
 */
using System;
using System.Data.SqlClient;

#pragma warning disable 1591

namespace Zalrivex.Skyline.Converter.Common
{

	#region Enums

	public enum DbOperation
	{
		DatabaseExists,
		DatabaseNotExists,
		LoginFailed,
		LoginSuccess,
		PermissionIssue,
		Success,
		Error
	}
	#endregion

	public interface IEntitiesModelUnitOfWork : Telerik.OpenAccess.IUnitOfWork
	{

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.Status> Status { get; }

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.SkylineInstance> SkylineInstances { get; }

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.PdfConverter> PdfConverters { get; }

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.Job> Jobs { get; }

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.Error> Errors { get; }

		System.Linq.IQueryable<Zalrivex.Skyline.Converter.Common.ConversionHistory> ConversionHistories { get; }
	}
}

#pragma warning restore 1591
