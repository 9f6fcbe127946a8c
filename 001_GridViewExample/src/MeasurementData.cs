using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Configuration;

namespace GridView_Example
{
    /// <summary>
    /// One row of the stored readings, and also the loader that reads them; each call to
    /// GetMeasurementData returns new instances, not this one.
    /// </summary>
    public class MeasurementData
    {
        public int MeasurementDataId { get; set; }
        public System.DateTime MeasurementTimeStamp { get; set; }
        public double MeasurementValue { get; set; }

        /// <summary>
        /// Returns only the rows whose MeasurementName is 'TC01-1', in whatever order the database
        /// gives, since the query has no ORDER BY. An empty result gives an empty list, never null.
        /// </summary>
        public List<MeasurementData> GetMeasurementData()
        {
            //Get the Connection string from the web.config file
            string connectionString = ConfigurationManager.ConnectionStrings["DatabaseConnectionString"].ConnectionString;


            //Create an instance of the ListMeasurementData List
            List<MeasurementData> ListMeasurementData = new List<MeasurementData>();

            //Create a SQLConnection Object
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                // Create a SQLstatement
                string selectStatement = "select MeasurementDataId, MeasurementTimeStamp, MeasurementValue from GetMeasurementData where MeasurementName ='TC01-1'";

                // open the SQL connection
                con.Open();

                //Create a SQLCommand Object called comand
                SqlCommand command = new SqlCommand(selectStatement, con);

                // Create a SQLDataReader Object called reader to hold the result set (aka rows) of records
                SqlDataReader reader = command.ExecuteReader();

                //Iterate through each row of the result set with a while loop 
                if (reader != null)
                {
                    // Each column is converted by name, so renaming a column in the query breaks these
                    // lines at run time.
                    while (reader.Read())
                    {
                        // Create a new temporary instance of the Measurement Data object called m
                        MeasurementData m = new MeasurementData();
                        // populate the MeasurementDataId property of the temporary object 'm' 

                        // reader["MeasurementDataId"] is a reference to the Result set from the SQL statement (the individual column called MeasurementDataId 
                        // it is converted from its original data type into the datatype that the property returns
                        m.MeasurementDataId = Convert.ToInt32(reader["MeasurementDataId"]);
                        // A NULL column value comes back as DBNull, which Convert cannot turn into a
                        // DateTime or double, so such a row throws.
                        m.MeasurementTimeStamp = Convert.ToDateTime(reader["MeasurementTimeStamp"]);
                        m.MeasurementValue = Convert.ToDouble(reader["MeasurementValue"]);                 

                        // Add the m temporary class instance into the ListMeasurementData object
                        ListMeasurementData.Add(m);
                    }

                 }

                con.Close();
            }
            return ListMeasurementData;
        }
    }
}
