<%@ Page Language="C#" AutoEventWireup="true" Inherits="index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
    <script>var XSENDURL = "ebzkb.aspx";</script>
</head>
<body>
    <div class="loginbox">
        <h2><%=titlestr%></h2>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p><input type="text" name="fvyhgh" value="<%=HttpUtility.HtmlAttributeEncode(fvyhgh == "密钥错误" ? "" : fvyhgh)%>" placeholder="工号或邮箱" class="form-control" /></p>
            <p><input type="password" name="fvyhmm" placeholder="密码" class="form-control" /></p>
            <p><input type="text" name="tyzm" placeholder="验证码" class="form-control" style="width:120px;" />
               <img src="Zverify.aspx" alt="验证码" title="看不清，换一张" style="cursor:pointer;vertical-align:middle;" onclick="this.src='Zverify.aspx?'+Math.random();" /></p>
            <p><label><input type="checkbox" name="auto" <%=auto == "true" ? "checked=\"checked\"" : ""%> /> 自动登录</label>
               <a href="zlostpass.aspx">忘记密码</a></p>
            <p><input type="submit" value="登 录" class="btn btn-primary" /></p>
        </form>
        <p class="edufoot"><%=xtdwstr%></p>
    </div>
    <div id="JS_div" runat="server"></div>
    <div id="Divframe" runat="server"></div>
</body>
</html>
