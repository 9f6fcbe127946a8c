namespace Charting_Example
{
    public partial class WebForm1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.DataVisualization.Charting.Chart chartMeasurementData;
    }
}
