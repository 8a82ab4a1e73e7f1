// 预约表格（fjhb1、fjhb3）：按格子的 class 预约、取消、禁用或启用；页面先定义 GRID
// GRID = { fidxid, mbgly, yhyy, cxyh, djjy, djqy, getjs（仅 fjhb3：先问容量和已约数量） }
function gridSend(act, td, more) {
    XSENDAJAX("beduajax.aspx?act=" + act + "&fidxid=" + GRID.fidxid + "&fvrqbm=" + td.attr("title") + "&fijcxh=" + td.attr("class_no") + (more || ""));
}

function gridBook(td) {
    if (!GRID.getjs) {
        layer.confirm("预约本节？", function () { gridSend(GRID.yhyy, td, "&fidxsl=1"); });
        return;
    }
    $.get("beduajax.aspx", "act=" + GRID.getjs + "&fidxid=" + GRID.fidxid + "&fvrqbm=" + td.attr("title") + "&fijcxh=" + td.attr("class_no"), function (reply) {
        var v = reply.split("|"), free = v[0] - v[1];
        if (!(free > 0)) { layer.msg("本节已约满"); return; }
        layer.prompt({ title: "预约数量（容量 " + v[0] + "，可约 " + free + "）", value: free }, function (n, index) {
            layer.close(index);
            if (n > 0 && n <= free) gridSend(GRID.yhyy, td, "&fidxsl=" + n);
            else layer.msg("数量须在 1 到 " + free + " 之间");
        });
    });
}

$(function () {
    $("#grid td[class_no]").click(function () {
        var td = $(this), cls = td.attr("class");
        if (cls == "jsmy") layer.confirm("取消本节预约？", function () { gridSend(GRID.cxyh, td); });
        else if (cls == "jsno_use" && GRID.mbgly) layer.confirm("启用本节？", function () { gridSend(GRID.djqy, td); });
        else if (cls == "jsuse" && GRID.mbgly) layer.confirm("预约或禁用本节？", { btn: ["预约", "禁用"] },
            function (index) { layer.close(index); gridBook(td); }, function () { gridSend(GRID.djjy, td); });
        else if (cls == "jsuse" || cls == "jshas1_use") gridBook(td);
    });
});
