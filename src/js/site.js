// 各页面公用脚本：提交 beduajax 的请求、日期检查、退出登录和左侧导航菜单
var ordershow = false;
var layer_index;

// 发送请求并显示回复；回复含“成功”“完成”或“请进入您的邮箱”时转到 next（或页面的 XSENDURL），否则留在本页
function XSENDAJAX(url, next, data) {
    $.ajax({
        url: url, type: data ? "POST" : "GET", data: data, cache: false, dataType: "text",
        success: function (reply) {
            var ok = /成功|完成|请进入您的邮箱/.test(reply) && reply.indexOf("不成功") < 0;
            if (!ok) $("img[src^='Zverify.aspx']").attr("src", "Zverify.aspx?" + Math.random()); // 验证码只用一次，失败后换一张
            layer.msg(reply, { icon: ok ? 1 : 2, btn: ['确定'] }, function () {
                if (!ok) return;
                next = next || window.XSENDURL;
                if (next) window.location.href = next; else window.location.reload();
            });
        },
        error: function () { layer.msg("提交失败，请稍后再试", { icon: 2, btn: ['确定'] }); }
    });
}

// 检查 yyyy-MM-dd 格式的日期
function isDate(v, fmt) {
    var m = /^(\d{4})-(\d{1,2})-(\d{1,2})$/.exec(v);
    if (!m) return false;
    var d = new Date(m[1], m[2] - 1, m[3]);
    return d.getFullYear() == m[1] && d.getMonth() == m[2] - 1 && d.getDate() == m[3];
}

// 日期放入地址时以 A 代替 -，服务器端再换回
function FormatDate(v) {
    return v.replace(/-/g, "A");
}

function loginout() {
    XSENDAJAX("beduajax.aspx?act=" + LOGOUTACT, "index.aspx");
}

$(function () {
    $("#navonbtn").click(function () { $("#nav").show(); $("#navonbtn").hide(); });
    $("#navoffbtn").click(function () { $("#nav").hide(); $("#navonbtn").show(); $(".regionbiu").hide(); ordershow = false; });
    $("#orderbtn").click(function () { $("#trimbiu").hide(); ordershow = !ordershow; $("#orderbiu").toggle(ordershow); });
    $("#trimbtn").click(function () { $("#orderbiu").hide(); ordershow = !ordershow; $("#trimbiu").toggle(ordershow); });
});
