<%@ Page Language="C#" AutoEventWireup="true" Inherits="ebzkb" %>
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
        <h3>当周计划 <small><%=tempstr%></small></h3>
        <div id="fntzxx"><%=fntzxx%></div>
        <div id="temptable"><%=temptable%></div>
        <%=copystr%>
    </div>
</body>
</html>
