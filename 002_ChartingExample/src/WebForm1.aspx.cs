/*
 * Rebuilds the page's chart as a single line series plotted from the rows returned by
 * MeasurementData.GetMeasurementData.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web.UI.DataVisualization.Charting;

namespace Charting_Example
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // There is no IsPostBack check, so the database is queried and the chart rebuilt on
            // every request.
            FillChart();
        }

        private void FillChart()
        {
            // Clear previous plots 
            chartMeasurementData.Series.Clear();

            // Create series
            chartMeasurementData.Series.Add("MeasurementData");
            chartMeasurementData.Series["MeasurementData"].ChartType = SeriesChartType.Line;

            // Adding specified values for the y axis
            ChartArea chartArea = chartMeasurementData.ChartAreas[0];
            // With fixed bounds, any value below 20 or above 30 falls outside the visible plot
            // area.
            chartArea.AxisY.Minimum = 20;
            chartArea.AxisY.Maximum = 30;

            // Getting values to plot from the Database
            List<MeasurementData> measurementDataList = new List<MeasurementData>();

            MeasurementData md = new MeasurementData();
            measurementDataList = md.GetMeasurementData();

            foreach (MeasurementData item in measurementDataList)
            {
                // X is the row id, not the timestamp, so ids 1, 2 and 5 leave a wider gap between
                // the second and third points.
                chartMeasurementData.Series["MeasurementData"].Points.AddXY(item.MeasurementDataId, item.MeasurementValue);
            }
        }
    }
}
