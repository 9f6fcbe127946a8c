<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm1.aspx.cs" Inherits="MeasurementAPI.SaveMeasurementData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Save Measurement Data</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblMeasurementName" runat="server" Text="Measurement Name" />
        <asp:TextBox ID="txtMeasurementName" runat="server" />
        <asp:Label ID="lblMeasurementValue" runat="server" Text="Measurement Value" />
        <asp:TextBox ID="txtMeasurementValue" runat="server" />
    </form>
</body>
</html>
