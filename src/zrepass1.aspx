<%@ Page Language="C#" AutoEventWireup="true" Inherits="zrepass1" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
    <script>var XSENDURL = "index.aspx";</script>
</head>
<body>
    <div class="loginbox">
        <h2>重置密码</h2>
        <% if (istime) { %>
        <p>链接无效或已经过期，请重新<a href="zlostpass.aspx">申请重置密码</a>。</p>
        <% } else { %>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <input type="hidden" id="id" name="id" value="<%=HttpUtility.HtmlAttributeEncode(id)%>" />
            <p>工号：<%=HttpUtility.HtmlEncode(fvyhgh)%></p>
            <p><input type="password" name="fvyhmm" placeholder="新密码（8位以上）" class="form-control" /></p>
            <p><input type="password" name="fvyhmm1" placeholder="确认新密码" class="form-control" /></p>
            <p><input type="text" name="tyzm" placeholder="验证码" class="form-control" style="width:120px;" />
               <img src="Zverify.aspx" alt="验证码" title="看不清，换一张" style="cursor:pointer;vertical-align:middle;" onclick="this.src='Zverify.aspx?'+Math.random();" /></p>
            <p><input type="submit" value="重置密码" class="btn btn-primary" /></p>
        </form>
        <% } %>
        <p class="edufoot"><%=xtdwstr%></p>
    </div>
    <div id="JS_div" runat="server"></div>
</body>
</html>
