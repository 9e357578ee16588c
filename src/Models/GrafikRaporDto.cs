/*
 * Describes chart data as category labels, a list of series and a separate list of drill-down
 * series, each series holding named DataItem points with decimal Y values. The nullable SeriesItem
 * options can stay unset when a series needs no override.
 */
using System.Collections.Generic;

namespace MobileApp.Models
{
    public class GrafikRaporDto
    {
        public List<string> Categories { get; set; }
        public List<SeriesItem> Series { get; set; }
        public List<SeriesItem> DrillDownSeries { get; set; }
    }

    public class SeriesItem
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public List<DataItem> Data { get; set; }
        public int? YAxis { get; set; }
        public bool ColorByPoint { get; set; }
        public int? ColorIndex { get; set; }
        public string Type { get; set; }
        public bool? Visible { get; set; }
        public string DashStyle { get; set; }
        /// <summary>
        /// Center is a string array, so any position values are stored as text.
        /// </summary>
        public string[] Center { get; set; }
    }

    public class SeriesItemTitle
    {
        public string Align { get; set; }
        public string Format { get; set; }
        public string VerticalAlign { get; set; }
    }

    public class DataItem
    {
        public string Name { get; set; }
        public decimal Y { get; set; }
        public string Drilldown { get; set; }
        public string Color { get; set; }
    }
}
