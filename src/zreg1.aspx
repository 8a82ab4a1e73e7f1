<%@ Page Language="C#" AutoEventWireup="true" Inherits="zreg1" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
</head>
<body>
    <div class="loginbox">
        <h2>用户注册</h2>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p><input type="text" name="fvyqbm" value="<%=HttpUtility.HtmlAttributeEncode(fvyqbm)%>" placeholder="邀请码" class="form-control" readonly="readonly" /></p>
            <p><input type="text" name="fvyhgh" placeholder="工号（4位以上）" class="form-control" /></p>
            <p><input type="text" name="fvyhxm" placeholder="姓名" class="form-control" /></p>
            <p><input type="text" name="fvyhdh" placeholder="手机号" class="form-control" /></p>
            <p><input type="text" name="fvyhyx" placeholder="邮箱" class="form-control" /></p>
            <p><input type="text" name="tyzm" placeholder="验证码" class="form-control" style="width:120px;" />
               <img src="Zverify.aspx" alt="验证码" title="看不清，换一张" style="cursor:pointer;vertical-align:middle;" onclick="this.src='Zverify.aspx?'+Math.random();" /></p>
            <p><input type="submit" value="注 册" class="btn btn-primary" /> <a href="index.aspx">返回登录</a></p>
        </form>
        <p class="edufoot"><%=xtdwstr%></p>
    </div>
    <div id="JS_div" runat="server"></div>
</body>
</html>
