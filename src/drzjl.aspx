<%@ Page Language="C#" AutoEventWireup="true" Inherits="drzjl" %>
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
        <h3>日志记录</h3>
        <form id="form1" method="post" action="drzjl.aspx">
            <table class="table table-bordered">
                <tr><th>选择</th><th>ID</th><th>用户</th><th>时间</th><th>内容</th><th>IP</th></tr>
                <%=flist()%>
            </table>
        </form>
        <%=copystr%>
    </div>
    <script>
        function ZDELESELE() {
            var ids = $("input[name=seleid]:checked").map(function () { return this.value; }).get().join("|");
            if (ids == "") { layer.msg("请先勾选要删除的记录", { icon: 2 }); return false; }
            layer.confirm("确定删除所选记录？", function () { XSENDAJAX("beduajax.aspx?act=<%=WebAct%>&SELEID=" + ids); });
            return false;
        }
    </script>
</body>
</html>
