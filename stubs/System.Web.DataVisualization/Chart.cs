// Stand-in for the ASP.NET chart control (System.Web.DataVisualization), which Mono doesn't ship:
// only what the pages use. It draws each line series as one inline SVG polyline, x spread from the
// smallest to the largest x, y scaled to the first chart area's AxisY; no axes, legend or images.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public class Axis
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }

    public class ChartArea
    {
        public Axis AxisY { get; } = new Axis();
    }

    public class DataPointCollection : List<double[]>
    {
        public void AddXY(double x, double y) { Add(new[] { x, y }); }
    }

    public class Series
    {
        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class SeriesCollection : List<Series>
    {
        public Series Add(string name)
        {
            Series series = new Series { Name = name };
            Add(series);
            return series;
        }

        public Series this[string name] => Find(s => s.Name == name);
    }

    public class Chart : WebControl
    {
        const double Size = 300;

        public SeriesCollection Series { get; } = new SeriesCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();

        protected override void Render(HtmlTextWriter writer)
        {
            Axis axisY = ChartAreas[0].AxisY;
            writer.Write("<svg id=\"" + ClientID + "\" width=\"" + Size + "\" height=\"" + Size + "\">");
            foreach (Series series in Series.Where(s => s.ChartType == SeriesChartType.Line && s.Points.Count > 0))
            {
                double minX = series.Points.Min(p => p[0]), rangeX = series.Points.Max(p => p[0]) - minX;
                IEnumerable<string> points = series.Points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0},{1}",
                    rangeX == 0 ? 0 : (p[0] - minX) / rangeX * Size,
                    Size - (p[1] - axisY.Minimum) / (axisY.Maximum - axisY.Minimum) * Size));
                writer.Write("<polyline fill=\"none\" stroke=\"blue\" points=\"" + string.Join(" ", points) + "\"/>");
            }
            writer.Write("</svg>");
        }
    }
}
