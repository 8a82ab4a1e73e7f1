<%@ Page Language="C#" AutoEventWireup="true" Inherits="fjhb3" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
    <script>
        var LOGOUTACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("logout")%>";
        var GRID = { fidxid: "<%=fidxid%>", mbgly: <%=mbgly ? "true" : "false"%>, djjy: "<%=WebAct%>",
            yhyy: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb1yhyy")%>",
            cxyh: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb1cxyh")%>",
            djqy: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb1djqy")%>",
            getjs: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb3getjs")%>" };
    </script>
    <script src="js/fjhb.js"></script>
</head>
<body>
    <%=tempnavmenu%>
    <div class="main">
        <h3><%=tabletitle%></h3>
        <form id="form1" runat="server">
            <asp:Button ID="Button1" runat="server" Text="导出本窗口" CssClass="extbut" OnClick="Button1_Click" />
            <asp:Button ID="Button2" runat="server" Text="导出自最近预约" CssClass="extbut" OnClick="Button2_Click" />
            <asp:Button ID="Button3" runat="server" Text="导出我的预约" CssClass="extbut" OnClick="Button3_Click" />
            <asp:Button ID="Button4" runat="server" Text="导出我的预约（自最近预约）" CssClass="extbut" OnClick="Button4_Click" />
        </form>
        <table class="table table-bordered" id="grid">
            <tr><th>周次</th><th>节次</th><th>星期一</th><th>星期二</th><th>星期三</th><th>星期四</th><th>星期五</th><th>星期六</th><th>星期日</th></tr>
            <%=retustr%>
        </table>
        <%=copystr%>
    </div>
</body>
</html>
