using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace GridView_Example
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request, postbacks included, so the table is requeried each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            FillDataGrid();
        }

        /// <summary>
        /// GetMeasurementData is an instance method, so a throwaway MeasurementData is created just
        /// to call it. The GridView builds its columns from the public properties of
        /// MeasurementData.
        /// </summary>
        private void FillDataGrid()
        {
            //create an instance of the MeasurementData List object called ListMeasurementData
            List<MeasurementData> ListMeasurementData = new List<MeasurementData>();

            //Create an instance of the MeasurementData clss called m
            MeasurementData m = new MeasurementData();

            //populate the ListMeasurementData object by calling the GetMeasurementData() method of the 'm' class instance
            ListMeasurementData = m.GetMeasurementData();

            //Assign the ListMeasurementData object to the DataSource property of the gridViewMeasurementData GridView control
            gridViewMeasurementData.DataSource = ListMeasurementData;

            //populate the GridView control with the Rows and Columns in the DataSource property using the DataBind() method
            gridViewMeasurementData.DataBind();

        }
    }
}
