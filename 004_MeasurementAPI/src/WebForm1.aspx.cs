/*
 * Reads a measurement name and value from the query string, saves them through a stored procedure
 * when a name is present, and shows both in the page's text boxes. SaveData uses the connection
 * string read from configuration when the page is constructed.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;

namespace MeasurementAPI
{
    public partial class SaveMeasurementData : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string measurementName = Request.QueryString["name"];
            // A missing value becomes 0, while text that is not a number throws FormatException
            // before anything is saved.
            double measurementValue = Convert.ToDouble(Request.QueryString["value"]);

            // Only the name decides whether to save; with no name the value is still displayed.
            if (measurementName != null)
            {
                SaveData(measurementName, measurementValue);
            }
            txtMeasurementName.Text = measurementName;
            // Formatted with the current culture, matching how the value is parsed above.
            txtMeasurementValue.Text = measurementValue.ToString();
        }

        private void SaveData(string measurementName, double measurementValue)
        {
            try
            {
                // Disposal closes the connection even if the command throws.
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    SqlCommand command = new SqlCommand("SaveMeasurementData", connection);
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@MeasurementName", measurementName));
                    command.Parameters.Add(new SqlParameter("@MeasurementValue", measurementValue));

                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string connectionString = ConfigurationManager.ConnectionStrings["DatabaseConnectionString"].ConnectionString;
    }
}
