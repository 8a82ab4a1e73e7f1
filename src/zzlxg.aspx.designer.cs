public partial class zzlxg
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
}
