using System;
using System.Drawing;
using System.IO;
using RedGate.SQLCompare.Engine;
using static Zalrivex.Skyline.Converter.App.Classes.Global;

namespace Skyline.Upgrade.Classes
{
    /// <summary>
    /// Brings a database up to a schema snapshot with SQL Compare.
    /// </summary>
    public static class RedgateHelper
    {
        /// <summary>
        /// Compares the database with the snapshot and gives it the tables and columns it lacks. Every table compared
        /// goes into SkylineDiff, the changed ones red. Returns the number of changed tables; result is 0 on success,
        /// 1 when the comparison failed and 2 when the update failed. Each step is logged to logFile.
        /// </summary>
        public static int UpdateDbFromSnapShot(string snapshotFile, string instance, string database, string username, string password, string logFile, out int result)
        {
            SkylineDiff.Clear();
            result = 0;
            int changed = 0;
            ConnectionProperties connection = new ConnectionProperties(instance, database, username, password);
            Differences differences;

            try
            {
                using (Database snapshot = new Database())
                using (Database live = new Database())
                {
                    snapshot.LoadFromDisk(snapshotFile);
                    live.Register(connection);
                    differences = snapshot.CompareWith(live);
                }
            }
            catch (Exception ex)
            {
                Log(logFile, "!! Unable to compare the database " + database + " with the snapshot " + snapshotFile + ": " + ex.Message);
                result = 1;
                return 0;
            }

            foreach (Difference difference in differences)
            {
                // Only what the snapshot has and the database lacks is changed; tables of the database alone stay.
                difference.Selected = difference.Type == DifferenceType.OnlyIn1 || difference.Type == DifferenceType.Different;
                if (difference.Selected)
                {
                    changed++;
                }
                SkylineDiff.Add(new SkylineDbDiff
                {
                    TableName = difference.Name,
                    Colour = difference.Selected ? Color.Red : difference.Type == DifferenceType.Equal ? Color.Green : Color.Gray
                });
            }

            if (changed == 0)
            {
                Log(logFile, "The database " + database + " matches the snapshot");
                return 0;
            }

            try
            {
                Work work = new Work();
                work.BuildFromDifferences(differences);
                Log(logFile, "Updating the database " + database + ":" + Environment.NewLine + work.ExecutionBlock);
                work.Execute(connection);
            }
            catch (Exception ex)
            {
                Log(logFile, "!! Unable to update the database " + database + ": " + ex.Message);
                result = 2;
            }

            return changed;
        }

        private static void Log(string logFile, string message)
        {
            try
            {
                File.AppendAllText(logFile, message + Environment.NewLine);
            }
            catch (Exception)
            {
                // A log that cannot be written does not stop the update.
            }
        }
    }
}
