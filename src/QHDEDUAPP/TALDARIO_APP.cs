using System;

namespace QHDEDUAPP
{
    ///<summary>
    /// 应用程序路径有关的公用函数
    ///</summary>
    public class TALDARIO_APP
    {
        /// <summary>
        /// 返回站点根目录的物理路径
        /// </summary>
        /// <param name="path">Server.MapPath("~/")</param>
        /// <returns></returns>
        public static string GetconstrFile(string path)
        {
            return path;
        }
    }
}
