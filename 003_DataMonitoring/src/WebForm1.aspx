<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm1.aspx.cs" Inherits="Data_Monitoring.WebForm1" %>
<%@ Register TagPrefix="asp" Namespace="System.Web.UI.DataVisualization.Charting" Assembly="System.Web.DataVisualization" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Measurement Data</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Chart ID="chartMeasurementData" runat="server">
            <ChartAreas><asp:ChartArea /></ChartAreas>
        </asp:Chart>
        <asp:GridView ID="gridViewMeasurementData" runat="server" />
    </form>
</body>
</html>
