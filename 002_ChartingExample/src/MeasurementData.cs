/*
 * Loads measurement rows for one fixed measurement name from a SQL Server database into a list of
 * MeasurementData objects. The connection string is read from the application configuration entry
 * "DatabaseConnectionString". Each row read becomes one new instance holding its id, timestamp and
 * value.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Charting_Example
{
    public class MeasurementData
    {
        public int MeasurementDataId { get; set; }
        public DateTime MeasurementTimeStamp { get; set; }
        public double MeasurementValue { get; set; }

        public List<MeasurementData> GetMeasurementData()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["DatabaseConnectionString"].ConnectionString;

            List<MeasurementData> measurementDataList = new List<MeasurementData>();
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // The name filter is fixed in the query text, and there is no ORDER BY, so rows
                // arrive in whatever order the source returns them.
                string strSelect = "select MeasurementDataId, MeasurementTimeStamp, MeasurementValue from GetMeasurementData where MeasurementName ='TC01-1'";

                con.Open();
                SqlCommand cmd = new SqlCommand(strSelect, con);
                SqlDataReader reader = cmd.ExecuteReader();

                if (reader != null)
                {
                    // If the query matches no rows, the method returns an empty list, not null.
                    while (reader.Read())
                    {
                        MeasurementData md = new MeasurementData();
                        // A NULL in any of these columns makes the Convert call throw, which
                        // aborts the whole load.
                        md.MeasurementDataId = Convert.ToInt32(reader["MeasurementDataId"]);
                        md.MeasurementTimeStamp = Convert.ToDateTime(reader["MeasurementTimeStamp"]);
                        md.MeasurementValue = Convert.ToDouble(reader["MeasurementValue"]);

                        measurementDataList.Add(md);
                    }
                }

                con.Close();
            }

            return measurementDataList;
        }
    }
}
