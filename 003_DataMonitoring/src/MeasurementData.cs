/*
 * Loads the rows for one fixed measurement name from the configured SQL database and turns each
 * into a MeasurementData object holding an id, a timestamp and a value. The class is both the row
 * type and its loader: a caller creates an empty instance only to call GetMeasurementData. That
 * call returns a new list and leaves the caller instance's own properties unset.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace Data_Monitoring
{
    public class MeasurementData
    {
        public int MeasurementDataId { get; set; }
        public DateTime MeasurementTimeStamp { get; set; }
        public double MeasurementValue { get; set; }

        /// <summary>
        /// Reads every row the query returns and converts each column with Convert into a new
        /// object; a query with no rows gives an empty list, not null.
        /// </summary>
        public List<MeasurementData> GetMeasurementData()
        {
            string connString = ConfigurationManager.ConnectionStrings["DatabaseConnectionString"].ConnectionString;
            List<MeasurementData> MeasurementsInfo = new List<MeasurementData>();
            using (SqlConnection conn = new SqlConnection(connString))
            {
                // The name filter is a literal in the query, so every call returns the same
                // measurement's rows. There is no ORDER BY, so row order is whatever the database
                // returns.
                string sqlQuery = "select MeasurementDataId, MeasurementTimeStamp, MeasurementValue from GetMeasurementData where MeasurementName ='TC01-1'";
                conn.Open();
                SqlCommand cmd = new SqlCommand(sqlQuery, conn);
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        MeasurementData measurementObject = new MeasurementData();
                        measurementObject.MeasurementDataId = Convert.ToInt32(reader["MeasurementDataId"]);
                        measurementObject.MeasurementTimeStamp = Convert.ToDateTime(reader["MeasurementTimeStamp"]);
                        measurementObject.MeasurementValue = Convert.ToDouble(reader["MeasurementValue"]);
                        MeasurementsInfo.Add(measurementObject);
                    }
                }
                conn.Close();
            }
            return MeasurementsInfo;
        }

    }
}
