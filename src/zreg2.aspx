<%@ Page Language="C#" AutoEventWireup="true" Inherits="zreg2" %>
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
        <h2>确认注册</h2>
        <% if (istime) { %>
        <p>链接无效或已经过期，请重新索取邀请码注册。</p>
        <% } else { %>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p>邀请码：<input type="text" name="fvyqbm" value="<%=HttpUtility.HtmlAttributeEncode(fvyqbm)%>" class="form-control" readonly="readonly" /></p>
            <p>工号：<input type="text" name="fvyhgh" value="<%=HttpUtility.HtmlAttributeEncode(fvyhgh)%>" class="form-control" readonly="readonly" /></p>
            <p>姓名：<input type="text" name="fvyhxm" value="<%=HttpUtility.HtmlAttributeEncode(fvyhxm)%>" class="form-control" readonly="readonly" /></p>
            <p>手机：<input type="text" name="fvyhdh" value="<%=HttpUtility.HtmlAttributeEncode(fvyhdh)%>" class="form-control" readonly="readonly" /></p>
            <p>邮箱：<input type="text" name="fvyhyx" value="<%=HttpUtility.HtmlAttributeEncode(fvyhyx)%>" class="form-control" readonly="readonly" /></p>
            <p><input type="text" name="tyzm" placeholder="验证码" class="form-control" style="width:120px;" />
               <img src="Zverify.aspx" alt="验证码" title="看不清，换一张" style="cursor:pointer;vertical-align:middle;" onclick="this.src='Zverify.aspx?'+Math.random();" /></p>
            <p><input type="submit" value="确认注册" class="btn btn-primary" /></p>
        </form>
        <% } %>
        <p class="edufoot"><%=xtdwstr%></p>
    </div>
    <div id="JS_div" runat="server"></div>
</body>
</html>
