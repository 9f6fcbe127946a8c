/*
 * Page code that shows the measurements as a line chart and as a grid on every load, including
 * postbacks. Page_Load fills the chart and then the grid, and each fill calls GetMeasurementData
 * itself, so each request queries the database twice.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;


namespace Data_Monitoring
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            FillChart();
            FillDataGrid();
        }

        private void FillChart()
        {
            // Clearing and re-adding leaves exactly one line series named MeasurementData for
            // AddXY to target.
            chartMeasurementData.Series.Clear();
            chartMeasurementData.Series.Add("MeasurementData");
            chartMeasurementData.Series["MeasurementData"].ChartType = SeriesChartType.Line;
            ChartArea chartArea = chartMeasurementData.ChartAreas[0];
            // The Y axis is fixed to the range 20 to 30 and does not rescale to fit values outside
            // it.
            chartArea.AxisY.Minimum = 20;
            chartArea.AxisY.Maximum = 30;
            List<MeasurementData> measurementDataList = new List<MeasurementData>();
            MeasurementData measurementData = new MeasurementData();
            measurementDataList = measurementData.GetMeasurementData();

            foreach(MeasurementData item in measurementDataList)
            {
                // X is the row id, not the timestamp, so points are spaced by id.
                chartMeasurementData.Series["MeasurementData"].Points.AddXY(item.MeasurementDataId, item.MeasurementValue);
            }
        }
        private void FillDataGrid()
        {
            List<MeasurementData> measurementDataList = new List<MeasurementData>();
            MeasurementData measurementData = new MeasurementData();
            measurementDataList = measurementData.GetMeasurementData();

            gridViewMeasurementData.DataSource = measurementDataList;
            gridViewMeasurementData.DataBind();
        }
    }
}
