<%@ Page Language="C#" AutoEventWireup="true" Inherits="zmmxg" %>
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
        <h3>密码修改</h3>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p>原 密 码：<input type="password" name="oldpass" class="form-control" /></p>
            <p>新 密 码：<input type="password" name="newpass1" class="form-control" placeholder="8位以上" /></p>
            <p>确认密码：<input type="password" name="newpass2" class="form-control" /></p>
            <p><input type="submit" value="修 改" class="btn btn-primary" /></p>
        </form>
        <%=copystr%>
    </div>
    <div id="JS_div" runat="server"></div>
    <div id="Div1" runat="server"></div>
</body>
</html>
