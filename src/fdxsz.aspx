<%@ Page Language="C#" AutoEventWireup="true" Inherits="fdxsz" %>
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
        <h3>对象设置 <asp:Button ID="Button1" runat="server" Text="导出" CssClass="btn btn-primary" OnClick="Button1_Click" /></h3>
        <table class="table table-bordered">
            <tr><th>序号</th><th>ID</th><th>顺序</th><th>名称</th><th>数量</th><th>时间段数</th><th>说明</th><th>编辑</th></tr>
            <%=flist()%>
        </table>
        </form>
        <%=copystr%>
    </div>
    <div id="dlg" style="display:none;padding:15px;">
        <input type="hidden" id="id" value="0" />
        <p>名称：<input type="text" id="fvdxmc" readonly="readonly" class="form-control" /></p>
        <p>数量：<select id="fidxsl" class="form-control"><%=fidxsllist()%></select></p>
        <p>姓名：<select id="fipbxm" class="form-control"><%=fipbxm%></select></p>
        <p>截止：<select id="fixdsc" class="form-control"><%=fixdsc%></select></p>
        <p>显示周数：<select id="fixszs" class="form-control"><%=fixszs%></select></p>
        <p>时间段（以 | 分隔）：<input type="text" id="ftjcsz" class="form-control" style="width:320px;" /></p>
        <p><input type="button" value="保存" class="btn btn-primary" onclick="fdxszedit()" /></p>
    </div>
    <script>
        function addUser(title, id) {
            $("#id").val(id);
            $.get("beduajax.aspx", { act: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fdxszget")%>", id: id }, function (reply) {
                var d = reply.split(",");
                $("#fvdxmc").val(d[0]); $("#fidxsl").val(d[1]); $("#fipbxm").val(d[2]);
                $("#fixdsc").val(d[3]); $("#fixszs").val(d[4]); $("#ftjcsz").val(d[5]);
                layer_index = layer.open({ type: 1, title: title, area: "420px", content: $("#dlg") });
            });
        }
        // 时间段中的 | - : ( ) 按 fdxszedit 的还原规则编码
        function fdxszedit() {
            var jc = $("#ftjcsz").val().replace(/\|/g, "MvbNFGXM").replace(/-/g, "MvbNHXGM").replace(/:/g, "MvbXMHGM").replace(/\(/g, "MvbZKHGM").replace(/\)/g, "MvbYKHGM");
            XSENDAJAX("beduajax.aspx?act=<%=WebAct%>&id=" + $("#id").val() + "&fidxsl=" + $("#fidxsl").val() + "&fipbxm=" + $("#fipbxm").val()
                + "&fixdsc=" + $("#fixdsc").val() + "&fixszs=" + $("#fixszs").val() + "&ftjcsz=" + encodeURIComponent(jc) + "&fvdxmc=" + encodeURIComponent($("#fvdxmc").val()));
        }
    </script>
</body>
</html>
