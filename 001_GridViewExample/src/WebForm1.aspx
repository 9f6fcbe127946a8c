<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm1.aspx.cs" Inherits="GridView_Example.WebForm1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Measurement Data</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gridViewMeasurementData" runat="server" />
    </form>
</body>
</html>
