<%@ Page Language="C#" AutoEventWireup="true" Inherits="zzlxg" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%=titlestr%></title>
    <link rel="stylesheet" href="css/site.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/layui-layer/dist/layer.js"></script>
    <script src="js/site.js"></script>
    <script>
        var LOGOUTACT = "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("logout")%>";
        // 电话、邮箱改动时检查是否已被别的用户使用
        function checkField(act, name) {
            $.get("beduajax.aspx", "act=" + act + "&" + name + "=" + encodeURIComponent($("input[name=" + name + "]").val()), function (reply) { layer.msg(reply); });
        }
    </script>
</head>
<body>
    <%=tempnavmenu%>
    <div class="main">
        <h3>资料修改</h3>
        <form onsubmit="checkSubmit(0); return false;">
            <input type="hidden" id="act" name="act" value="<%=WebAct%>" />
            <p>手机号：<input type="text" name="fvyhdh" value="<%=HttpUtility.HtmlAttributeEncode(fvyhdh)%>" class="form-control"
                onchange="checkField('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zzlxgfvyhdh")%>', 'fvyhdh');" /></p>
            <p>邮　箱：<input type="text" name="fvyhyx" value="<%=HttpUtility.HtmlAttributeEncode(fvyhyx)%>" class="form-control"
                onchange="checkField('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zzlxgfvyhyx")%>', 'fvyhyx');" /></p>
            <p><input type="submit" value="修 改" class="btn btn-primary" /></p>
        </form>
        <%=copystr%>
    </div>
    <div id="JS_div" runat="server"></div>
</body>
</html>
