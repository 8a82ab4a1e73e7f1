<%@ Page Language="C#" AutoEventWireup="true" Inherits="ddxsz" %>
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
            <h3>对象管理
                <input type="button" class="btn btn-primary" value="添加预约对象" onclick="addUser('添加预约对象','0')" />
                <asp:Button ID="Button1" runat="server" Text="导出" CssClass="btn btn-primary" OnClick="Button1_Click" />
            </h3>
            <table class="table table-bordered">
                <tr><th>序号</th><th>ID</th><th>显示顺序</th><th>预约对象名称</th><th>子对象</th><th>时间段设置</th><th>管理人</th><th>说明</th><th>编辑</th><th>删除</th></tr>
                <%=flist()%>
            </table>
        </form>
        <div id="editbox" style="display:none;padding:10px;">
            <input type="hidden" id="act" value="<%=WebAct%>" />
            <input type="hidden" id="id" value="0" />
            <p>名称 <input type="text" name="fvdxmc" class="form-control" /></p>
            <p>管理人 <%=figlid%></p>
            <p>说明 <input type="text" name="fvdxsm" class="form-control" /></p>
            <p>显示顺序 <select name="fiplsx" class="form-control"><%=fiplsx%></select></p>
            <p><input type="button" class="btn btn-primary" value="保存" onclick="checkSubmit(0)" /></p>
        </div>
        <div id="JS_div" runat="server"></div>
        <%=copystr%>
    </div>
    <script>
        var GETACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("ddxszget")%>";
        var DELEACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("ddxszdele")%>";
        function addUser(title, id) {
            $("#id").val(id);
            $("input[name=fvdxmc]").val("");
            $("input[name=fvdxsm]").val("");
            if (id != "0") {
                $.get("beduajax.aspx", { act: GETACT, id: id }, function (r) {
                    var a = r.split("|");
                    $("select[name=fiplsx]").val(a[0]);
                    $("input[name=fvdxmc]").val(a[1]);
                    $("input[name=fvdxsm]").val(a[2]);
                    $("select[name=figlid]").val(a[3]);
                });
            }
            layer_index = layer.open({ type: 1, title: title, area: ["420px", "auto"], content: $("#editbox") });
        }
        function ZDELESELE(id) {
            layer.confirm("确定删除此预约对象？", function () { XSENDAJAX("beduajax.aspx?act=" + DELEACT + "&id=" + id); });
            return false;
        }
    </script>
</body>
</html>
