<%@ Page Language="C#" AutoEventWireup="true" Inherits="fjhb2" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
    <script>var LOGOUTACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("logout")%>";</script>
</head>
<body>
    <%=tempnavmenu%>
    <div class="main">
        <form id="form1" runat="server">
        <h3><%=tabletitle%></h3>
        <p>指定用户：<%=fvyhgh%> 数量：<input type="text" id="fidxsl" value="1" class="form-control" style="width:60px;" />
            <asp:Button ID="Button1" runat="server" Text="导出当前计划" CssClass="btn btn-primary" OnClick="Button1_Click" />
            <asp:Button ID="Button2" runat="server" Text="导出以往计划" CssClass="btn btn-primary" OnClick="Button2_Click" /></p>
        <table class="table table-bordered" id="jhtable">
            <tr><th>周次</th><th>节次</th><th>星期一</th><th>星期二</th><th>星期三</th><th>星期四</th><th>星期五</th><th>星期六</th><th>星期日</th></tr>
            <%=retustr%>
        </table>
        </form>
        <%=copystr%>
    </div>
    <script>
        // 空闲格指定所选用户，已约格删除本节全部预约
        var SLOT = "&fidxid=<%=fidxid%>&fvrqbm=";
        $("#jhtable").on("click", "td[class_no]", function () {
            var cell = SLOT + $(this).attr("title") + "&fijcxh=" + $(this).attr("class_no");
            var zdjs = "beduajax.aspx?act=<%=WebAct%>&firyid=" + $("#fvyhgh").val() + "&fidxsl=" + $("#fidxsl").val() + cell;
            var dele = "beduajax.aspx?act=<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb0dele")%>" + cell;
            if ($(this).hasClass("jsuse")) {
                XSENDAJAX(zdjs);
            } else if ($(this).hasClass("jshas1_use")) {
                layer_index = layer.confirm("指定所选用户，或删除本节预约？", { btn: ["指定", "删除"] },
                    function (i) { layer.close(i); XSENDAJAX(zdjs); }, function () { XSENDAJAX(dele); });
            } else if ($(this).hasClass("jsmy") || $(this).hasClass("jshas_use")) {
                layer_index = layer.confirm("删除本节的预约？", function (i) { layer.close(i); XSENDAJAX(dele); });
            }
        });
    </script>
</body>
</html>
