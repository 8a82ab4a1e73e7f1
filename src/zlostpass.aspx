<%@ Page Language="C#" AutoEventWireup="true" Inherits="zlostpass" %>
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
        <h2>找回密码</h2>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p><input type="text" name="fvyhgh" placeholder="工号" class="form-control" /></p>
            <p><input type="text" name="fvyhyx" placeholder="邮箱" class="form-control" /></p>
            <p><input type="text" name="tyzm" placeholder="验证码" class="form-control" style="width:120px;" />
               <img src="Zverify.aspx" alt="验证码" title="看不清，换一张" style="cursor:pointer;vertical-align:middle;" onclick="this.src='Zverify.aspx?'+Math.random();" /></p>
            <p><input type="submit" value="发送重置邮件" class="btn btn-primary" /> <a href="index.aspx">返回登录</a></p>
        </form>
        <p class="edufoot"><%=xtdwstr%></p>
    </div>
    <%=TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhgh|0|请输入工号！,fvyhyx|5|请输入邮箱！,tyzm|0|请输入验证码！")%>
</body>
</html>
