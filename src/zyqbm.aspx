<%@ Page Language="C#" AutoEventWireup="true" Inherits="zyqbm" %>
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
        <h3>邀请码</h3>
        <p>请把下面的注册链接发给受邀请的用户（一天内有效）：</p>
        <p><a id="fvaddr" href="<%=fvaddr%>" target="_blank"><%=fvaddr%></a></p>
        <%=copystr%>
    </div>
</body>
</html>
