<%@ Page Language="C#" AutoEventWireup="true" Inherits="fpljy" %>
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
        <h3>批量禁用</h3>
        <p>预约对象：<%=fidxid%></p>
        <h4>周末禁用</h4>
        <p><label><%=checkbox6%>星期六</label> <label><%=checkbox7%>星期日</label></p>
        <h4>节次禁用</h4>
        <p><%=jcjy%></p>
        <h4>日期段禁用</h4>
        <table class="table table-bordered">
            <tr><th>序号</th><th>ID</th><th>开始日期</th><th>结束日期</th><th>修改</th><th>删除</th></tr>
            <%=fpljyliststr%>
        </table>
        <%=copystr%>
    </div>
    <div id="dlg" style="display:none;padding:15px;">
        <input type="hidden" id="act" value="<%=WebAct%>" />
        <input type="hidden" id="id" value="0" />
        <p>开始日期：<input type="text" name="fvjyks" placeholder="yyyy-MM-dd" class="form-control" /></p>
        <p>结束日期：<input type="text" name="fvjyjs" placeholder="yyyy-MM-dd" class="form-control" /></p>
        <p><input type="button" value="保存" class="btn btn-primary" onclick="checkSubmit(0)" /></p>
    </div>
    <div id="JS_div" runat="server"></div>
    <script>
        var DXID = "<%=id%>";
        function addUser(title, id) {
            $("#id").val(id);
            $("input[name='fvjyks'], input[name='fvjyjs']").val("");
            if (id != "0") {
                $.get("beduajax.aspx", { act: "<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fpljyget")%>", id: id }, function (reply) {
                    var d = reply.split("|");
                    $("input[name='fvjyks']").val(d[0]);
                    $("input[name='fvjyjs']").val(d[1]);
                });
            }
            layer_index = layer.open({ type: 1, title: title, area: "360px", content: $("#dlg") });
        }
        function ZDELESELE(id) {
            layer.confirm("删除这个日期段？", function (i) {
                layer.close(i);
                XSENDAJAX("beduajax.aspx?act=<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fpljydele")%>&id=" + id);
            });
            return false;
        }
        // 勾选设置禁用（value 为 0），取消勾选按记录 id 解除
        $(".jsweek").change(function () {
            XSENDAJAX("beduajax.aspx?act=<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fpljyedit1")%>&value=" + this.value + "&fidxid=" + DXID + "&week=" + $(this).attr("attrweek"));
        });
        $(".jsjc").change(function () {
            XSENDAJAX("beduajax.aspx?act=<%=TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fpljyedit2")%>&value=" + this.value + "&fidxid=" + DXID + "&jc=" + $(this).attr("attrjc"));
        });
        $("#fidxid").change(function () { window.location.href = "fpljy.aspx?dxid=" + this.value; });
    </script>
</body>
</html>
