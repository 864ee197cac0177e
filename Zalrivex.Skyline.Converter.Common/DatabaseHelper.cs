using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// The database rules shared by the scheduler, the converters, the monitor and the setup program.
    /// </summary>
    public static class DatabaseHelper
    {
        /// <summary>
        /// Every status the programs look up by name.
        /// </summary>
        private static readonly string[] StatusNames =
        {
            "Ready", "Complete", "Error", "Creating Pdf", "Creating Thumbnails", "Resizing Thumbnails", "Running Colour Analysis"
        };

        #region Connection and database

        /// <summary>
        /// True when the database named in the connection can be reached.
        /// </summary>
        public static bool CheckDatabaseConnection(SqlConnection conn)
        {
            try
            {
                using (var context = new EntitiesModel(conn.ConnectionString))
                {
                    return context.ExecuteScalar<int>("SELECT 1") == 1;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// DatabaseExists or DatabaseNotExists for the named database, Error when the server cannot be reached.
        /// </summary>
        public static DbOperation CheckDatabaseExists(SqlConnection conn, string databaseName)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(conn.ConnectionString) { InitialCatalog = databaseName };
                using (var context = new EntitiesModel(builder.ConnectionString))
                {
                    return context.GetSchemaHandler().DatabaseExists() ? DbOperation.DatabaseExists : DbOperation.DatabaseNotExists;
                }
            }
            catch (Exception)
            {
                return DbOperation.Error;
            }
        }

        /// <summary>
        /// True when the database can be reached; otherwise false with the error text. The text is empty on success.
        /// </summary>
        public static bool IsServerConnected(string connectionString, out string sqlError)
        {
            sqlError = string.Empty;
            try
            {
                using (var context = new EntitiesModel(connectionString))
                {
                    context.ExecuteScalar<int>("SELECT 1");
                }
                return true;
            }
            catch (Exception ex)
            {
                sqlError = ex.Message;
                return false;
            }
        }

        public static bool DeleteSkylineConverterDatabase(string connectionString, out string error)
        {
            error = string.Empty;
            try
            {
                using (var context = new EntitiesModel(connectionString))
                {
                    context.ExecuteNonQuery("DROP DATABASE IF EXISTS SkylineConverter");
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public static bool StatusTableExist(EntitiesModel context)
        {
            try
            {
                return context.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'Status'") > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds every status the programs need that the Status table lacks.
        /// </summary>
        public static bool CheckStatuses(EntitiesModel context, out string error)
        {
            return Save(context, () =>
            {
                var present = context.Status.Select(s => s.Name).ToList();
                foreach (var name in StatusNames.Where(n => !present.Contains(n)))
                {
                    context.Add(new Status { StatusId = Guid.NewGuid(), Name = name });
                }
            }, out error);
        }

        public static Guid GetStatusId(string statusName, EntitiesModel context)
        {
            return context.Status.Where(s => s.Name == statusName).Select(s => s.StatusId).FirstOrDefault();
        }

        public static void SaveObjectToDb(EntitiesModel context, object entity)
        {
            context.Add(entity);
            context.SaveChanges();
        }

        #endregion

        #region Websites

        public static List<SkylineWebsite> GetSkylineInstances(EntitiesModel context)
        {
            return context.SkylineInstances
                .OrderBy(s => s.SkylineName)
                .Select(s => new SkylineWebsite
                {
                    Name = s.SkylineName,
                    URL = s.SkylineUrl,
                    UploadFolder = s.UploadFolder,
                    SkylineInstanceId = s.SkylineInstanceId
                })
                .ToList();
        }

        public static SkylineInstance GetSkylineInstanceFromJob(EntitiesModel context, Job job)
        {
            return context.SkylineInstances.FirstOrDefault(s => s.SkylineInstanceId == job.SkylineInstanceId);
        }

        #endregion

        #region Converters

        /// <summary>
        /// The Ready, Online, not Busy converter with the lowest Priority number, or null.
        /// </summary>
        public static PdfConverter GetFreeConverter(EntitiesModel context)
        {
            Guid ready = GetStatusId("Ready", context);
            return context.PdfConverters
                .Where(c => c.StatusId == ready && c.Online && !c.Busy)
                .OrderBy(c => c.Priority)
                .FirstOrDefault();
        }

        public static void SetNodeToBusy(EntitiesModel context, PdfConverter node)
        {
            node.Busy = true;
            context.SaveChanges();
        }

        /// <summary>
        /// Converters that finished their job, with or without success, and wait for the scheduler to set them Ready.
        /// </summary>
        public static IEnumerable<PdfConverter> GetCompletedConverters(EntitiesModel context)
        {
            Guid complete = GetStatusId("Complete", context);
            Guid error = GetStatusId("Error", context);
            return context.PdfConverters.Where(c => c.StatusId == complete || c.StatusId == error).ToList();
        }

        public static AvailablePdfConverters IsAnyPdfConverterAvailable(EntitiesModel context)
        {
            var converters = context.PdfConverters.ToList();
            return new AvailablePdfConverters
            {
                Count = converters.Count,
                AllOffline = converters.All(c => !c.Online),
                ErrorMessage = string.Join(Environment.NewLine, converters.Select(c =>
                    "PDF Converter " + c.Name + (c.Online ? " is online" : " is offline") + (c.Busy ? " and busy" : string.Empty)))
            };
        }

        public static bool ClearPdfConvertersStartTime(EntitiesModel context, out string message)
        {
            return Save(context, () =>
            {
                foreach (var converter in context.PdfConverters)
                {
                    converter.StartTime = null;
                }
            }, out message);
        }

        public static PdfConverter GetNodeDetails(EntitiesModel context, string pcName)
        {
            return context.PdfConverters.FirstOrDefault(c => c.Name == pcName);
        }

        public static bool IsPdfConverterConfigured(EntitiesModel context, string pcName)
        {
            return context.PdfConverters.Any(c => c.Name == pcName);
        }

        public static bool DoesPdfConverterPriorityExist(EntitiesModel context, int priority)
        {
            return context.PdfConverters.Any(c => c.Priority == priority);
        }

        public static IEnumerable<object> GetPdfConverters(EntitiesModel context)
        {
            var statuses = context.Status.ToList();
            return context.PdfConverters
                .OrderBy(c => c.Priority)
                .Select(c => new
                {
                    c.Name,
                    c.Priority,
                    c.Busy,
                    c.Online,
                    Status = statuses.Where(s => s.StatusId == c.StatusId).Select(s => s.Name).FirstOrDefault()
                })
                .ToList();
        }

        public static IEnumerable<string> GetPdfConverterNames(EntitiesModel context)
        {
            return context.PdfConverters.OrderBy(c => c.Name).Select(c => c.Name).ToList();
        }

        public static DateTime? GetConverterStartTime(EntitiesModel context, Guid pdfConverterId)
        {
            return Converter(context, pdfConverterId)?.StartTime;
        }

        public static bool SetConverterStartTime(EntitiesModel context, Guid pdfConverterId)
        {
            return Change(context, pdfConverterId, c => c.StartTime = DateTime.Now);
        }

        public static bool IsConverterOnline(EntitiesModel context, Guid pdfConverterId)
        {
            return Converter(context, pdfConverterId)?.Online ?? false;
        }

        /// <summary>
        /// Ready, Online and not Busy, with no start time and no service starts counted.
        /// </summary>
        public static bool InitialiseConverter(EntitiesModel context, Guid pdfConverterId)
        {
            Guid ready = GetStatusId("Ready", context);
            return Change(context, pdfConverterId, c =>
            {
                c.StatusId = ready;
                c.Online = true;
                c.Busy = false;
                c.StartTime = null;
                c.ServiceStartCount = 0;
            });
        }

        public static bool SetConverterToComplete(Guid pdfConverterId, EntitiesModel context)
        {
            return SetFinished(context, pdfConverterId, "Complete");
        }

        public static bool SetConverterToError(Guid pdfConverterId, EntitiesModel context)
        {
            return SetFinished(context, pdfConverterId, "Error");
        }

        /// <summary>
        /// True when the converter's status is Ready.
        /// </summary>
        public static bool ConverterSetToReady(Guid pdfConverterId, EntitiesModel context)
        {
            Guid ready = GetStatusId("Ready", context);
            var converter = Converter(context, pdfConverterId);
            return converter != null && converter.StatusId == ready;
        }

        public static bool SetConverterOffline(EntitiesModel context, Guid pdfConverterId)
        {
            return Change(context, pdfConverterId, c => c.Online = false);
        }

        public static void UpdatePdfConverterStatus(EntitiesModel context, PdfConverter node)
        {
            context.SaveChanges();
        }

        private static bool SetFinished(EntitiesModel context, Guid pdfConverterId, string statusName)
        {
            Guid status = GetStatusId(statusName, context);
            return Change(context, pdfConverterId, c =>
            {
                c.StatusId = status;
                c.Busy = false;
                c.Online = true;
                c.StartTime = null;
            });
        }

        private static PdfConverter Converter(EntitiesModel context, Guid pdfConverterId)
        {
            return context.PdfConverters.FirstOrDefault(c => c.PdfConverterId == pdfConverterId);
        }

        private static bool Change(EntitiesModel context, Guid pdfConverterId, Action<PdfConverter> change)
        {
            try
            {
                var converter = Converter(context, pdfConverterId);
                if (converter == null)
                {
                    return false;
                }
                change(converter);
                context.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Jobs

        public static bool ClearJobsTable(EntitiesModel context, out string message)
        {
            return Save(context, () => context.Delete(context.Jobs), out message);
        }

        public static bool IsJobAssigned(EntitiesModel context, Guid fileGuid)
        {
            return context.Jobs.Any(j => j.Guid == fileGuid);
        }

        public static bool ConverterHasJob(Guid pdfConverterId, EntitiesModel context)
        {
            return context.Jobs.Any(j => j.PdfConverterId == pdfConverterId);
        }

        /// <summary>
        /// Jobs older than the timeout whose converter is online: the converter has stopped responding.
        /// </summary>
        public static IEnumerable<Job> GetStalledJobs(EntitiesModel context, int nodeTimeoutSeconds)
        {
            DateTime oldest = DateTime.Now.AddSeconds(-nodeTimeoutSeconds);
            return context.Jobs.Where(j => j.SubmittedDate < oldest && j.PdfConverter != null && j.PdfConverter.Online).ToList();
        }

        public static bool DeleteJob(EntitiesModel context, Guid jobId)
        {
            return Save(context, () => context.Delete(context.Jobs.Where(j => j.JobId == jobId)), out string message);
        }

        public static bool DeleteAllJobs(EntitiesModel context, Guid pdfConverterId)
        {
            return Save(context, () => context.Delete(context.Jobs.Where(j => j.PdfConverterId == pdfConverterId)), out string message);
        }

        /// <summary>
        /// The oldest job assigned to the converter, or null.
        /// </summary>
        public static Job GetJob(EntitiesModel context, Guid pdfConverterId)
        {
            return context.Jobs.Where(j => j.PdfConverterId == pdfConverterId).OrderBy(j => j.SubmittedDate).FirstOrDefault();
        }

        public static Guid GetAssignedPdfConverter(EntitiesModel context, Guid jobGuid)
        {
            return context.Jobs.Where(j => j.Guid == jobGuid).Select(j => j.PdfConverterId).FirstOrDefault();
        }

        public static IEnumerable<object> GetJobDetails(EntitiesModel context)
        {
            var websites = context.SkylineInstances.ToList();
            return context.Jobs
                .OrderBy(j => j.SubmittedDate)
                .Select(j => new
                {
                    PDF_Converter = j.PdfConverter == null ? null : j.PdfConverter.Name,
                    URL = websites.Where(w => w.SkylineInstanceId == j.SkylineInstanceId).Select(w => w.SkylineUrl).FirstOrDefault(),
                    j.Filename,
                    j.FileSize,
                    j.SubmittedDate
                })
                .ToList();
        }

        #endregion

        #region Errors

        /// <summary>
        /// Adds the error row. Callers log the error to their file first, so a database that cannot be reached (or
        /// does not exist yet) only loses the row: logging an error never throws.
        /// </summary>
        public static void AddError(EntitiesModel context, Error error)
        {
            try
            {
                context.Add(error);
                context.SaveChanges();
            }
            catch (Exception)
            {
                // The row is lost; the text log has the error.
            }
        }

        public static IQueryable<object> GetErrors(EntitiesModel context, DateTime fromDate)
        {
            return GetErrors(context, fromDate, null);
        }

        /// <summary>
        /// Errors on or after the date, newest first, for one converter or all when the name is null.
        /// </summary>
        public static IQueryable<object> GetErrors(EntitiesModel context, DateTime fromDate, string converterName)
        {
            var converters = context.PdfConverters.ToList();
            var websites = context.SkylineInstances.ToList();
            return context.Errors
                .Where(e => e.Date >= fromDate)
                .Select(e => new
                {
                    Error_Date = e.Date,
                    Error_Detail = e.Error1,
                    PDF_Converter = converters.Where(c => c.PdfConverterId == e.PdfConverterId).Select(c => c.Name).FirstOrDefault(),
                    URL = websites.Where(w => w.SkylineInstanceId == e.SkylineInstanceId).Select(w => w.SkylineUrl).FirstOrDefault(),
                    Error_Function = e.Function
                })
                .Where(e => converterName == null || e.PDF_Converter == converterName)
                .OrderByDescending(e => e.Error_Date)
                .ToList()
                .AsQueryable();
        }

        public static bool ClearErrorTable(EntitiesModel context, DateTime before)
        {
            return Save(context, () => context.Delete(context.Errors.Where(e => e.Date < before)), out string message);
        }

        #endregion

        /// <summary>
        /// Makes the change and saves it; false with the error text when either fails.
        /// </summary>
        private static bool Save(EntitiesModel context, Action change, out string message)
        {
            message = string.Empty;
            try
            {
                change();
                context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
    }
}
