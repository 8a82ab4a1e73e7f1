<%@ Page Language="C#" AutoEventWireup="true" Inherits="dyhgl" %>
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
        <form id="form1" runat="server" enctype="multipart/form-data">
            <h3>用户管理
                <input type="button" class="btn btn-primary" value="添加用户" onclick="addUser('添加用户','0')" />
                <asp:Button ID="Button1" runat="server" Text="导出" CssClass="btn btn-primary" OnClick="Button1_Click" />
            </h3>
            <p>导入用户(.xls，第3行起：第3列工号、第4列姓名、第6列手机、第7列邮箱、第10列说明)
                <asp:FileUpload ID="FileUpload1" runat="server" />
                <asp:Button ID="Buttonup" runat="server" Text="上传导入" CssClass="btn btn-primary" OnClick="Buttonup_Click" />
                <span id="error" runat="server"></span>
            </p>
            <table class="table table-bordered">
                <tr><th>序号</th><th>ID</th><th>工号</th><th>姓名</th><th>类型</th><th>密码</th><th>编辑</th><th>删除</th></tr>
                <%=flist()%>
            </table>
        </form>
        <div id="editbox" style="display:none;padding:10px;">
            <input type="hidden" id="act" value="<%=WebAct%>" />
            <input type="hidden" id="id" value="0" />
            <p>工号 <input type="text" name="fvyhgh" class="form-control" /></p>
            <p>姓名 <input type="text" name="fvyhxm" class="form-control" /></p>
            <p>类型 <select name="fiyhlx" class="form-control"><option value="1">用户</option><option value="0">管理员</option></select></p>
            <p>手机 <input type="text" name="fvyhdh" class="form-control" /></p>
            <p>邮箱 <input type="text" name="fvyhyx" class="form-control" /></p>
            <p>说明 <input type="text" name="fvyhsm" class="form-control" value="无" /></p>
            <p><label><input type="checkbox" name="fbsfky" checked="checked" /> 可用</label></p>
            <p><input type="button" class="btn btn-primary" value="保存" onclick="checkSubmit(0)" /></p>
        </div>
        <div id="JS_div" runat="server"></div>
        <%=copystr%>
    </div>
    <script>
        var GETACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhglget")%>";
        var DELEACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhgldele")%>";
        var CSMMACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhglcsmm")%>";
        function addUser(title, id) {
            $("#id").val(id);
            $("#editbox input[type=text]").val("");
            $("input[name=fvyhsm]").val("无");
            if (id != "0") {
                $.get("beduajax.aspx", { act: GETACT, id: id }, function (r) {
                    var a = r.split("|");
                    $("input[name=fvyhgh]").val(a[0]);
                    $("input[name=fvyhxm]").val(a[1]);
                    $("select[name=fiyhlx]").val(a[2]);
                    $("input[name=fvyhdh]").val(a[3]);
                    $("input[name=fvyhyx]").val(a[4]);
                    $("input[name=fbsfky]").prop("checked", a[5] == "1");
                    $("input[name=fvyhsm]").val(a[6]);
                });
            }
            layer_index = layer.open({ type: 1, title: title, area: ["420px", "auto"], content: $("#editbox") });
        }
        function ZDELESELE(id) {
            layer.confirm("确定删除此用户？", function () { XSENDAJAX("beduajax.aspx?act=" + DELEACT + "&id=" + id); });
            return false;
        }
        function FYHGLCSMM(id) {
            layer.confirm("确定把此用户的密码恢复为初始密码？", function () { XSENDAJAX("beduajax.aspx?act=" + CSMMACT + "&id=" + id); });
            return false;
        }
        function ZALLRZ() { window.location.href = "dyhgl.aspx"; return false; }
        function ZJLCX() {
            window.location.href = "dyhgl.aspx?fvyhgh=" + encodeURIComponent($("#fvyhgh1").val()) + "&fvyhxm=" + encodeURIComponent($("#fvyhxm1").val());
            return false;
        }
    </script>
</body>
</html>
