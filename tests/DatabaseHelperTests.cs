/*
 * Exercises DatabaseHelper against a database built by NewDatabase, which each test holds open as
 * an EntitiesModel context and disposes at the end. Rows are seeded with AddConverter and with
 * DatabaseHelper's own save and add methods. Most results are then read back through a second
 * EntitiesModel on the same ConnectionString, so the assertions check what was saved rather than
 * the writer's own objects. The tests cover converter selection, job assignment and stall
 * detection, status seeding, converter state changes, error listing and clearing, and whether the
 * database exists or can be reached.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// The database rules the scheduler, the converters and the setup program rest on, against MariaDB.
    /// </summary>
    public class DatabaseHelperTests
    {
        [Fact]
        public void FreeConverterIsTheReadyOnlineIdleOneWithTheLowestPriority()
        {
            using (var context = NewDatabase())
            {
                // An empty converter table is expected to give null rather than throw.
                Assert.Null(DatabaseHelper.GetFreeConverter(context));
                // The busy, offline and "Creating Pdf" converters have the lowest priority numbers
                // (5, 6, 7), yet each must be skipped because it is not ready, online and idle.
                AddConverter(context, "busy", 5, busy: true);
                AddConverter(context, "offline", 6, online: false);
                AddConverter(context, "creating", 7, "Creating Pdf");
                AddConverter(context, "second", 30);
                AddConverter(context, "first", 20);

                // Of the two eligible converters, "first" with priority 20 beats "second" with 30
                // even though it was added later, so the lower number wins and insertion order
                // does not decide.
                Assert.Equal("first", DatabaseHelper.GetFreeConverter(context).Name);
                // The priority check matches the exact value: 30 belongs to "second" and 40 to no
                // converter.
                Assert.True(DatabaseHelper.DoesPdfConverterPriorityExist(context, 30));
                Assert.False(DatabaseHelper.DoesPdfConverterPriorityExist(context, 40));
                Assert.True(DatabaseHelper.IsPdfConverterConfigured(context, "second"));
            }
        }

        [Fact]
        public void JobsAreAssignedTakenInOrderAndStalledOnesFound()
        {
            using (var context = NewDatabase())
            {
                var node = AddConverter(context, "node", 10);
                var offline = AddConverter(context, "gone", 20, online: false);
                // The upload Guid is kept so the assignment of this job can be looked up by it
                // later.
                Guid upload = Guid.NewGuid();
                var old = new Job { Guid = Guid.NewGuid(), PdfConverterId = node.PdfConverterId, Filename = "a.docx", SubmittedDate = DateTime.Now.AddHours(-1) };
                var recent = new Job { Guid = upload, PdfConverterId = node.PdfConverterId, Filename = "b.docx", SubmittedDate = DateTime.Now };
                var lost = new Job { Guid = Guid.NewGuid(), PdfConverterId = offline.PdfConverterId, SubmittedDate = DateTime.Now.AddHours(-1) };
                // The recent job is saved before the old one, so the "a.docx" result below shows
                // that GetJob returns the earliest submitted job, not the first inserted.
                DatabaseHelper.SaveObjectToDb(context, recent);
                DatabaseHelper.SaveObjectToDb(context, old);
                DatabaseHelper.SaveObjectToDb(context, lost);
                DatabaseHelper.SetNodeToBusy(context, node);

                using (var other = new EntitiesModel(ConnectionString))
                {
                    Assert.True(DatabaseHelper.GetNodeDetails(other, "node").Busy);
                    Assert.True(DatabaseHelper.IsJobAssigned(other, upload));
                    Assert.True(DatabaseHelper.ConverterHasJob(node.PdfConverterId, other));
                    Assert.Equal(node.PdfConverterId, DatabaseHelper.GetAssignedPdfConverter(other, upload));
                    Assert.Equal("a.docx", DatabaseHelper.GetJob(other, node.PdfConverterId).Filename);

                    // Only the hour-old job on the online node is expected here; lost is just as
                    // old but sits on the offline converter, and recent was just submitted.
                    var stalled = DatabaseHelper.GetStalledJobs(other, 600).ToList();
                    Assert.Equal("node", Assert.Single(stalled).PdfConverter.Name);
                    // Deleting the stalled job makes the recent "b.docx" the next job for the
                    // node.
                    Assert.True(DatabaseHelper.DeleteJob(other, stalled[0].JobId));
                    Assert.Equal("b.docx", DatabaseHelper.GetJob(other, node.PdfConverterId).Filename);

                    Assert.True(DatabaseHelper.DeleteAllJobs(other, node.PdfConverterId));
                    Assert.Null(DatabaseHelper.GetJob(other, node.PdfConverterId));
                    // Once the node has no jobs, looking up the assignment returns Guid.Empty
                    // instead of null or an exception.
                    Assert.Equal(Guid.Empty, DatabaseHelper.GetAssignedPdfConverter(other, upload));
                }
            }
        }

        [Fact]
        public void MissingStatusesAreAddedOnce()
        {
            using (var context = NewDatabase())
            {
                // One status row is removed so that CheckStatuses has something to add back.
                context.Delete(context.Status.Where(s => s.Name == "Running Colour Analysis"));
                context.SaveChanges();
                // A status name with no row gives Guid.Empty.
                Assert.Equal(Guid.Empty, DatabaseHelper.GetStatusId("Running Colour Analysis", context));

                Assert.True(DatabaseHelper.StatusTableExist(context));
                Assert.True(DatabaseHelper.CheckStatuses(context, out string error), error);
                // The second call must succeed without inserting a duplicate; the out error text
                // doubles as the assertion message.
                Assert.True(DatabaseHelper.CheckStatuses(context, out error), error);

                var names = context.Status.Select(s => s.Name).ToList();
                // After the repair there must be exactly seven statuses, all with distinct names.
                Assert.Equal(7, names.Count);
                Assert.Equal(names.Count, names.Distinct().Count());
                Assert.NotEqual(Guid.Empty, DatabaseHelper.GetStatusId("Running Colour Analysis", context));
            }
        }

        [Fact]
        public void ConverterStateChangesAreSeenByAnotherConnection()
        {
            using (var context = NewDatabase())
            {
                // The node starts busy and in "Creating Pdf", the state it holds during a
                // conversion.
                var node = AddConverter(context, "node", 10, "Creating Pdf", busy: true);
                using (var scheduler = new EntitiesModel(ConnectionString))
                {
                    // The start time is written through context and read through scheduler, the
                    // other connection.
                    Assert.True(DatabaseHelper.SetConverterStartTime(context, node.PdfConverterId));
                    Assert.NotNull(DatabaseHelper.GetConverterStartTime(scheduler, node.PdfConverterId));

                    // Completing clears Busy and StartTime but does not make the node Ready, so
                    // ConverterSetToReady stays false until the scheduler changes the status.
                    Assert.True(DatabaseHelper.SetConverterToComplete(node.PdfConverterId, context));
                    Assert.False(DatabaseHelper.ConverterSetToReady(node.PdfConverterId, context));
                    var completed = DatabaseHelper.GetCompletedConverters(scheduler).Single();
                    Assert.False(completed.Busy);
                    Assert.Null(completed.StartTime);

                    // The scheduler sets it back to Ready, as MasterService does.
                    completed.StatusId = DatabaseHelper.GetStatusId("Ready", scheduler);
                    DatabaseHelper.SaveObjectToDb(scheduler, completed);
                    Assert.True(DatabaseHelper.ConverterSetToReady(node.PdfConverterId, context));

                    // A converter in the error state is still the single row returned by
                    // GetCompletedConverters.
                    Assert.True(DatabaseHelper.SetConverterToError(node.PdfConverterId, context));
                    Assert.Single(DatabaseHelper.GetCompletedConverters(scheduler));

                    Assert.True(DatabaseHelper.SetConverterOffline(context, node.PdfConverterId));
                    Assert.False(DatabaseHelper.IsConverterOnline(scheduler, node.PdfConverterId));
                    Assert.True(DatabaseHelper.ClearPdfConvertersStartTime(scheduler, out string message), message);

                    // With the only converter offline, the availability result counts 1, reports
                    // all offline and names "node" in its message.
                    var available = DatabaseHelper.IsAnyPdfConverterAvailable(scheduler);
                    Assert.Equal(1, available.Count);
                    Assert.True(available.AllOffline);
                    Assert.Contains("node", available.ErrorMessage);

                    // The start count is raised to 3 so that its reset to 0 by InitialiseConverter
                    // can be seen.
                    node.ServiceStartCount = 3;
                    context.SaveChanges();
                    Assert.True(DatabaseHelper.InitialiseConverter(context, node.PdfConverterId));
                    var ready = DatabaseHelper.GetNodeDetails(scheduler, "node");
                    Assert.True(ready.Online);
                    Assert.Equal(0, ready.ServiceStartCount);
                    Assert.Equal(ready, DatabaseHelper.GetFreeConverter(scheduler));
                    // An unknown converter id gives false rather than an exception.
                    Assert.False(DatabaseHelper.SetConverterOffline(context, Guid.NewGuid()));
                }
            }
        }

        [Fact]
        public void ErrorsAreListedAfterADateForAllOrOneConverterAndOldOnesCleared()
        {
            using (var context = NewDatabase())
            {
                var first = AddConverter(context, "first", 10);
                var second = AddConverter(context, "second", 20);
                var site = AddWebsite(context, "site", NewFolder());
                // Two errors fall on today, one at the current time and one at exactly midnight,
                // and a third is a week old.
                DatabaseHelper.AddError(context, new Error { PdfConverterId = first.PdfConverterId, SkylineInstanceId = site.SkylineInstanceId, Function = "CreatePdf", Error1 = "today", Date = DateTime.Now });
                DatabaseHelper.AddError(context, new Error { PdfConverterId = second.PdfConverterId, Function = "F", Error1 = "second today", Date = DateTime.Today });
                DatabaseHelper.AddError(context, new Error { PdfConverterId = first.PdfConverterId, Function = "F", Error1 = "last week", Date = DateTime.Now.AddDays(-7) });

                // A count of 2 shows that the date bound includes midnight itself, since the
                // second error is dated exactly DateTime.Today.
                Assert.Equal(2, DatabaseHelper.GetErrors(context, DateTime.Today).Count());
                // The rows come back as objects with named properties, so the columns are read by
                // reflection.
                object mine = DatabaseHelper.GetErrors(context, DateTime.Today, "first").Single();
                Func<string, object> column = name => mine.GetType().GetProperty(name).GetValue(mine);
                Assert.Equal("today", column("Error_Detail"));
                Assert.Equal("first", column("PDF_Converter"));
                // The URL column is taken from the website linked through SkylineInstanceId.
                Assert.Equal(site.SkylineUrl, column("URL"));
                Assert.Equal("CreatePdf", column("Error_Function"));

                // Clearing with today as the cutoff removes only the week-old error; the error
                // dated exactly at midnight survives, so older means strictly before the cutoff.
                Assert.True(DatabaseHelper.ClearErrorTable(context, DateTime.Today));
                Assert.Equal(2, DatabaseHelper.GetErrors(context, DateTime.MinValue).Count());
            }
        }

        [Fact]
        public void DatabaseExistsDoesNotExistOrCannotBeReached()
        {
            // Building and disposing a context ensures the database exists before the checks.
            NewDatabase().Dispose();
            var connection = new SqlConnection(ConnectionString);
            Assert.Equal(DbOperation.DatabaseExists, DatabaseHelper.CheckDatabaseExists(connection, "SkylineConverter"));
            Assert.True(DatabaseHelper.CheckDatabaseConnection(connection));
            Assert.True(DatabaseHelper.IsServerConnected(ConnectionString, out string error));
            Assert.Equal(string.Empty, error);

            // Deleting the database must turn both the existence check and the connection check
            // negative.
            Assert.True(DatabaseHelper.DeleteSkylineConverterDatabase(ConnectionString, out error), error);
            Assert.Equal(DbOperation.DatabaseNotExists, DatabaseHelper.CheckDatabaseExists(connection, "SkylineConverter"));
            Assert.False(DatabaseHelper.CheckDatabaseConnection(connection));

            // A wrong password must give DbOperation.Error, kept distinct from DatabaseNotExists.
            var wrongPassword = new SqlConnection(ConnectionString.Replace("password=" + Password, "password=wrong"));
            Assert.Equal(DbOperation.Error, DatabaseHelper.CheckDatabaseExists(wrongPassword, "SkylineConverter"));
            Assert.False(DatabaseHelper.IsServerConnected(wrongPassword.ConnectionString, out error));
            Assert.NotEmpty(error);
        }
    }
}
