<%@ Page Language="C#" AutoEventWireup="true" Inherits="dxtsz" %>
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
        <h3>系统设置</h3>
        <p>每页记录数 <input type="text" id="fisize" value="<%=fisize%>" class="form-control" style="width:60px;" /></p>
        <p>开放注册 <select id="fbsfzc" class="form-control"><option value="1" <%=fbsfzc == "1" ? "selected=\"selected\"" : ""%>>是</option><option value="0" <%=fbsfzc == "1" ? "" : "selected=\"selected\""%>>否</option></select></p>
        <p>注册须审核 <select id="fbsfsh" class="form-control"><option value="1" <%=fbsfsh == "1" ? "selected=\"selected\"" : ""%>>是</option><option value="0" <%=fbsfsh == "1" ? "" : "selected=\"selected\""%>>否</option></select></p>
        <p>通知信息<br /><textarea id="fntzxx" rows="5" cols="60" class="form-control"><%=HttpUtility.HtmlEncode(fntzxx)%></textarea></p>
        <p><input type="button" class="btn btn-primary" value="保存设置" onclick="XTSZEDIT()" /></p>

        <h3>数据备份</h3>
        <p>
            <input type="button" class="btn btn-primary" value="备份数据(SQL)" onclick="XTSZACT('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszsjbf1")%>', '')" />
            <input type="button" class="btn btn-primary" value="备份数据(mysqldump)" onclick="XTSZACT('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszsjbf2")%>', '')" />
            <input type="button" class="btn btn-primary" value="压缩上传文件" onclick="XTSZACT('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszzip")%>', '')" />
        </p>
        <p>备份文件<br /><select id="filename" size="8" class="form-control" style="min-width:300px;"><%=filelist%></select></p>
        <p>
            <input type="button" class="btn btn-primary" value="发送邮件" onclick="XTSZACT('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszmail")%>', '&filename=' + encodeURIComponent($('#filename').val() || ''))" />
            <input type="button" class="btn btn-primary" value="删除文件" onclick="XTSZACT('<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszdele")%>', '&FILENAME=' + encodeURIComponent($('#filename').val() || ''))" />
        </p>
        <%=copystr%>
    </div>
    <script>
        function XTSZEDIT() {
            XSENDAJAX("beduajax.aspx?act=<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszedit")%>&fisize=" + $("#fisize").val() + "&fbsfzc=" + $("#fbsfzc").val() + "&fbsfsh=" + $("#fbsfsh").val(),
                null, "bigdata=" + encodeURIComponent($("#fntzxx").val()) + "&bigdata2=");
        }
        function XTSZACT(act, args) {
            XSENDAJAX("beduajax.aspx?act=" + act + args);
        }
    </script>
</body>
</html>
