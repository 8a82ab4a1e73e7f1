/*
 * Static helpers shared by the web pages. They cover host and OS lookups, DES string encryption to
 * hex and back, MD5 hashing, and client-side validation and Ajax script built from a compact field
 * spec. They also handle week and date-code conversions, CSS-class decisions for booking cells,
 * HTML for the navigation menu and room-group popups, and file, zip and cookie utilities. Most
 * methods stand alone; the shared state is the ASP.NET session (keys such as qyytxfiyhlx,
 * qyytxfvyhxm and qyytxid), the app settings mnxtmc and mnxtdw, and tables queried through
 * QHDEDUMYSQL. Put_FormCheckJs drives FormCheckJs and Ajax_FormJs once per field, and ZipFile
 * drives the recursive zip. Text from EncryptStr only decodes through DecryptStr with the same
 * key.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;

namespace TALRIMEX
{
    ///<summary>
    /// TALDARIO_PUBLIC 的摘要说明
    ///</summary>
    public class TALDARIO_PUBLIC : WebControl
    {
        #region 系列方法
        /// <summary>
        /// 读取操作系统的版本信息
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion()
        {
            string strSysVer = "";
            // Environment.OSVersion.ToString() gives the platform name and its version numbers as
            // one string.
            strSysVer = Environment.OSVersion.ToString();          
            return strSysVer;
        }
        /// <summary>
        /// 返回数字类型的操作系统 1 windows 2 其他;
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion1()
        {
            string strSysVer = "";
            strSysVer = Environment.OSVersion.ToString().ToLower();
            // The match must start after the first character. On Windows the string begins with
            // the vendor name, so "windows" is found further in and the result is "1". Any other
            // platform text gives "2", and so does a string that starts with "windows".
            if (strSysVer.IndexOf("windows") > 0)
            {

                strSysVer = "1";
            }
            else
            {

                strSysVer = "2";
            }
            return strSysVer;
        }
        /// <summary>
        /// 取出应用传送的路径名第二个之后名称： /res/aaa/bbb/文件名称 = aaa/bbb/文件名称
        /// 读取的文件中可使用  fileUrl = TALRIMEX.TALDARIO_PUBLIC.GetFileName(MyWebFile); 代替
        /// </summary>
        /// <param name="FullPath"> "/真实内容路径名/文件名称"</param>
        /// <returns> 去掉第一段后的路径名</returns>
        public static string GetFileName(string FullPath)
        {
            string fileName = "";
            // Empty input is returned unchanged; a null argument throws on Length.
            if (FullPath.Length > 0)
            {
                // The search starts at index 1, so a leading slash is skipped and the second slash
                // is found. For example, "/res/x.gif" finds index 4 and keeps "x.gif", while
                // "/abc" has no second slash and comes back whole.
                if (FullPath.IndexOf("/", 1) > 0)
                {
                    fileName = FullPath.Substring(FullPath.IndexOf("/", 1) + 1);

                }
                else { fileName = FullPath; /*异常 正常路径名不应该低于两个字符*/}
            }
            else { fileName = FullPath; /*异常*/ }
            return fileName;//  /res/aaa/bbb.gif 变成 aaa/bbb.gif
        }
        /// <summary>
        /// 将主机头转换成文件路径头
        /// </summary>
        /// <param name="Path_info">读入路径参数</param>
        /// <returns></returns>
        public static string ReadPathFirst(string Path_info)
        {
            // The argument "0" means read the host of the current request from the SERVER_NAME
            // server variable; any other value is parsed as given.
            string Read_info = "";
            //非0表示从本身传入的参数，0表示从url读取地址 在这里时 取第一个个名称

            if (Path_info != "0")
            {
                Read_info = Path_info;
            }
            else
            {
                // This needs a live request, because HttpContext.Current is null outside one and
                // this line would then throw.
                Read_info = Convert.ToString(HttpContext.Current.Request.ServerVariables["SERVER_NAME"]);
            }

            int dian = Read_info.IndexOf('.');
            // Only a dot after the first character cuts the name, so "Abc.Def.Ghi" yields "abc"
            // after lowering, while ".abc" or a name without a dot is only lowered.
            if (dian > 0)
            {
                Read_info = Read_info.Substring(0, Read_info.IndexOf("."));
            }
            return Read_info.ToLower();
        }
        /// <summary>
        /// 加密方法
        /// </summary>
        /// <param name="_source"></param>
        /// <returns></returns>
        public static string EncryptStr(string _source)
        {
            // Uses one fixed built-in key string, the same one the one-argument DecryptStr passes,
            // so the two single-argument calls round-trip.
            return EncryptStr(_source, "PLACEHOLDER_KEY!");
        }
        /// <summary>
        /// DES加密方法
        /// </summary>
        /// <param name="_source"></param>
        /// <param name="_key"></param>
        /// <returns></returns>
        public static string EncryptStr(string _source, string _key)
        {
            string encryptStr;

            // The first 8 characters of _key become the DES key and characters 8 to 15 the IV.
            // _key therefore needs at least 16 characters; a shorter key throws
            // ArgumentOutOfRangeException here, because this overload has no try block.
            string key1 = _key.Substring(0, 8);
            // ASCII maps each character to one byte, giving the 8 bytes DES needs; non-ASCII
            // characters become '?' bytes.
            byte[] rgbKey = Encoding.ASCII.GetBytes(key1);
            string key2 = _key.Substring(8, 8);
            byte[] rgbIV = Encoding.ASCII.GetBytes(key2);

            // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding. The ciphertext is
            // always a whole number of 8-byte blocks, and input that is already a multiple of 8
            // gains a full padding block.
            DES dESCryptoServiceProvider = new DESCryptoServiceProvider();
            dESCryptoServiceProvider.Key = rgbKey;
            dESCryptoServiceProvider.IV = rgbIV;
            // Plaintext is encoded with Encoding.Default, the system code page, and DecryptStr
            // decodes with the same encoding. Non-ASCII text only round-trips between machines
            // with the same code page.
            byte[] bytes = Encoding.Default.GetBytes(_source);

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                dESCryptoServiceProvider.CreateEncryptor(),
                CryptoStreamMode.Write);

            cryptoStream.Write(bytes, 0, bytes.Length);

            // FlushFinalBlock pads and writes the last block; without it the final partial block
            // would never reach memoryStream.
            cryptoStream.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in memoryStream.ToArray())
            {
                // Each byte becomes two uppercase hex digits, so the result is twice the
                // ciphertext length. A 5-byte plaintext pads to 8 bytes and gives 16 characters;
                // an 8-byte plaintext pads to 16 bytes and gives 32.
                ret.AppendFormat("{0:X2}", b);
            }
            encryptStr = ret.ToString();

            cryptoStream.Close();
            memoryStream.Close();
            return encryptStr.ToString();
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        /// <param name="_source"></param>
        /// <returns></returns>
        public static string DecryptStr(string _source)
        {
            // Uses the same fixed key as the one-argument EncryptStr.
            return DecryptStr(_source, "PLACEHOLDER_KEY!");
        }
        /// <summary>
        /// DES解密方法，密钥错误时返回“密钥错误”
        /// </summary>
        /// <param name="_source"></param>
        /// <param name="_key"></param>
        /// <returns></returns>
        public static string DecryptStr(string _source, string _key)
        {
            string decryptStr;
            // Key slicing, hex parsing and decryption all sit inside the try. A short key, a
            // non-hex character, a wrong key or altered ciphertext all end in the fixed error text
            // instead of an exception.
            try
            {
                string key1 = _key.Substring(0, 8);
                byte[] rgbKey = Encoding.ASCII.GetBytes(key1);
                string key2 = _key.Substring(8, 8);
                byte[] rgbIV = Encoding.ASCII.GetBytes(key2);
                DES dESCryptoServiceProvider = new DESCryptoServiceProvider();
                dESCryptoServiceProvider.Key = rgbKey;
                dESCryptoServiceProvider.IV = rgbIV;
                // Integer division drops a trailing odd character: a 33-character input is read as
                // 16 bytes.
                byte[] _inStr = new byte[_source.Length / 2];
                int si, sk;
                for (si = 0; si < _source.Length / 2; si++)
                {
                    // Each pair of hex digits, in either case, is parsed as base 16; "3F" gives 63
                    // and "3f" gives the same.
                    sk = Convert.ToInt32(_source.Substring(si * 2, 2), 16);
                    _inStr[si] = (byte)sk;
                }

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream,
                    dESCryptoServiceProvider.CreateDecryptor(),
                    CryptoStreamMode.Write);
                cryptoStream.Write(_inStr, 0, _inStr.Length);
                // With a wrong key the padding check on the last block normally fails here,
                // throwing CryptographicException, which the catch turns into the error text.
                cryptoStream.FlushFinalBlock();
                // Decodes with Encoding.Default to mirror EncryptStr.
                decryptStr = Encoding.Default.GetString(memoryStream.ToArray());
                memoryStream.Close();
            }
            catch
            {
                // The failure result is an ordinary string, so callers detect failure by comparing
                // against this exact text.
                decryptStr = "密钥错误";
            }

            return decryptStr;
        }
        /// <summary>
        /// 读取Url的信息作为参数类型
        /// </summary>
        /// <param name="str1"></param>
        /// <returns></returns>
        public static string GetUrlValue(string str1)
        {
            // Values made by the one-argument EncryptStr, for example for a query string, are
            // decoded with the same fixed key. An altered value yields DecryptStr's error text
            // rather than an exception.
            return DecryptStr(str1);
        }
        /// <summary>
        /// 依据.net自带的MD5函数加密
        /// </summary>
        /// <param name="ConvertString"></param>
        /// <returns></returns>
        public static string GetMd5Str(string ConvertString)
        {
            //依据.net自带的MD5函数加密
            string md5Str = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(ConvertString, "md5");
            // HashPasswordForStoringInConfigFile returns uppercase hex, so the result is 32
            // lowercase hex characters; stored hashes must be compared in lowercase.
            return md5Str.ToLower();
        }
        /// <summary>
        /// 对表单验证 取得相应文本框、选择框的参数并返回Javascript验证表达式
        ///根据 errStr(参数格式：表单名称|验证类型|提示内容|判断值，多项以逗号分隔)
        ///      验证类型( 0：值串 非空  | 1： 选择框 非空|2：整数 |3：固定字符数 ...)
        /// </summary>
        /// <param name="errStr">表单名称|验证类型|提示内容|判断值,...</param>
        /// <returns></returns>
        public static string Put_FormCheckJs(string errStr)
        {
            // Returns an empty string unless errStr has a '|' after its first character, so a spec
            // without any separator produces no script at all.
            string resultStr = "";
            string Ajax_Str = "";
            if (errStr.IndexOf("|") > 0)
            {
                string[] errStrArray;
                // Items are split on commas and parts on '|', so no field name, message or
                // comparison value may contain either character.
                errStrArray = errStr.Split(',');
                for (int i = 0; i < errStrArray.Length; i++)
                {
                    // The first check is a plain if and each later one is joined with " else ".
                    // The result is a single if/else-if chain in which the first failing field
                    // shows its message and returns false.
                    if (i != 0)
                    {
                        resultStr = resultStr + " else ";
                    }
                    resultStr = resultStr + FormCheckJs(errStrArray[i]);
                    if (i == 0)
                    {
                        // The first piece opens a JavaScript string literal with the page name and
                        // '?'. Each Ajax_FormJs fragment ends that literal with name=" +
                        // expression +, and the appended quote and ampersand open the literal for
                        // the next field.
                        Ajax_Str = "\"beduajax.aspx?" + Ajax_FormJs(errStrArray[i]) + "\"&";
                    }
                    else
                        Ajax_Str = Ajax_Str + Ajax_FormJs(errStrArray[i]) + "\"&";
                }
                // Two default-type fields a and b give "beduajax.aspx?a="+ A +"&b="+ B +"&.
                // Cutting 4 characters removes the trailing ' +"&' and leaves a complete
                // expression ending in B.
                Ajax_Str = Ajax_Str.Substring(0, Ajax_Str.Length - 4);
                // When the last field sends nothing (types 7 and 11), the tail is B +"&"&. Cutting
                // 4 characters leaves "B +", and this step drops the dangling plus.
                if (Ajax_Str.Substring(Ajax_Str.Length - 1, 1) == "+")
                {
                    Ajax_Str = Ajax_Str.Substring(0, Ajax_Str.Length - 1);
                }
                // An empty fragment in the middle leaves "&"& in the expression. Removing every &"
                // pair collapses it to a single "&, so skipped fields leave no gap between their
                // neighbours.
                Ajax_Str = Ajax_Str.Replace("&\"", "");
                // The wrapper defines emailReg and pwdReg for types 5, 6 and 15, and
                // checkSubmit(index, bz), where index picks which of several same-named controls
                // is read. Every branch returns false, so XSENDAJAX only runs when all checks
                // pass. The page must provide jQuery, layer, Atrim, isDate, UTMP, UVBM, FormatDate
                // and XSENDAJAX.
                resultStr = "<script language=\"javascript\" type=\"text/javascript\" >\n"
                +"<!--\n"
                +"function checkSubmit(index,bz)\n"
                +"{\n"
                +"var emailReg = /^[_A-Za-z0-9]+@([_A-Za-z0-9]+\\.)+[A-Za-z0-9]{2,3}$/;\n"
                +"var pwdReg = /[a-zA-Z0-9]$/;\n"
                + resultStr + "else\n"
                + "var1=" + Ajax_Str + ";\n"
                + "XSENDAJAX(var1);\n"
                + "return true;\n"
                + "}\n"
                +"//-->\n"
                +"</script>";
            }
            return resultStr;
        }
        /// <summary>
        /// Turns one "name|type|message|value" item into an if block that shows the message with
        /// layer.msg and returns false. iErrCs stays 0, so the parts are name [0], type [1],
        /// message [2] and comparison value [3]. Types 3, 4 and 7 need all four parts, and every
        /// type that shows a message needs at least three, or indexing throws.
        /// </summary>
        private static string FormCheckJs(string errStr)
        {
            string resultStr = "";
            int iErrCs = 0;
            // The name must precede the first '|'; an item without one, or with an unlisted type,
            // yields an empty string.
            if (errStr.IndexOf("|") > 0)
            {
                string[] ErrArray = errStr.Split('|');
                switch (ErrArray[iErrCs + 1])
                {
                    // Type 0 rejects an empty input value; after the message closes, the callback
                    // selects and focuses that same input.
                    case "0":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 13 has the same client check as type 0; only Ajax_FormJs treats it
                    // differently, sending its value through UTMP.
                    case "13":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 14 applies the empty check to a textarea instead of an input, and
                    // Ajax_FormJs sends the value through UVBM.
                    case "14":
                        resultStr = " if ($(\"textarea[name='" + ErrArray[iErrCs] + "']\").get(index).value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"textarea[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"textarea[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 16 selects the input by name without get(index) and does not move focus
                    // afterwards. Ajax_FormJs sends this field by element id rather than by name.
                    case "16":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 1 checks a select for an empty value; the callback only focuses it,
                    // since a select has no text to select.
                    case "1":
                        resultStr = " if ($(\"select[name='" + ErrArray[iErrCs] + "']\").get(index).value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"             icon: 2,btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"select[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 2 fails when isNaN rejects the value or when it is empty after Atrim.
                    // The length test is needed because isNaN of an empty string is false, as
                    // JavaScript coerces it to 0.
                    case "2":
                        resultStr = " if (isNaN($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value) || (Atrim($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value).length<1) ) {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 3 requires the length to equal part [3] exactly, so "code|3|msg|18"
                    // rejects anything but 18 characters. Part [3] is pasted in unquoted and must
                    // be a numeric literal.
                    case "3":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value.length!=" + ErrArray[iErrCs + 3] + ") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 4 sets a minimum length from part [3]: "pwd|4|msg|6" fails at 5
                    // characters and passes at 6 or more.
                    case "4":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value.length <" + ErrArray[iErrCs + 3] + ") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"             icon: 2,btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 5 requires emailReg to match, so an empty field fails as well; type 15
                    // is the variant that allows empty.
                    case "5":
                        resultStr = " if (!emailReg.test($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value) ) {\r\n"
            + "        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"             icon: 2,btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 6 tests pwdReg only on a non-empty value. pwdReg is anchored only at
                    // the end, so a value passes when its last character is an ASCII letter or
                    // digit.
                    case "6":
                        resultStr = " if (!pwdReg.test($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value) && ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value != \"\") ) {\r\n"
            +"        layer.msg(\"" + ErrArray[iErrCs + 2] + "\", {\r\n"
            +"           icon: 2,  btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 15 lets an empty field through and applies emailReg only when something
                    // was typed.
                    case "15":
                        resultStr = " if ( (!emailReg.test($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value)) && ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value !='') ) {\r\n"
                            +"        layer.msg(\"" + ErrArray[iErrCs + 2] + "\", {\r\n"
                            +"            icon: 2, btn: ['确定']  \r\n"
                            +"            }, function () {\r\n"
                            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
                            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
                            +"        });\r\n"
                            +"        return false;\r\n"
                            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 7 compares this input with the input named in part [3], such as a
                    // repeated password. Ajax_FormJs sends nothing for this type.
                    case "7":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value != $(\"input[name='" + ErrArray[iErrCs + 3] + "']\").get(index).value) {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    // Type 8 is the empty check of type 0 with an empty callback, so focus is not
                    // moved.
                    case "8":
                        resultStr = " if ($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value == \"\") {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                    case "9":
                        // Type 9 splices part [2] in verbatim as script, so that text must form a
                        // valid branch where Put_FormCheckJs joins it with " else ".
                        resultStr = ErrArray[(iErrCs + 2)];
                        break;
                    case "12":
                        // Type 12 performs no client check. An if that is never true keeps the "
                        // else " joins valid, while Ajax_FormJs still sends the checkbox state.
                        resultStr = "if (1==0) \n{ \n } \n";
                        break;
                    case "11":
                        // Type 11 uses the same never-true if and is not sent by Ajax_FormJs
                        // either.
                        resultStr = "if (1==0) \n{ \n } \n";
                        break;
                    case "10":
                        // Type 10 asks the page's isDate to accept the value in the yyyy-MM-dd
                        // pattern.
                        resultStr = " if (isDate($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value,\"yyyy-MM-dd\")==false) {\r\n"
            +"        layer.msg(\"" + ErrArray[(iErrCs + 2)] + "\", {\r\n"
            +"            icon: 2, btn: ['确定']  \r\n"
            +"            }, function () {\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).select();\r\n"
            +"                $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).focus();\r\n"
            +"        });\r\n"
            +"        return false;\r\n"
            +"    }";
                        resultStr = resultStr + "\n";
                        break;
                }
            }
            return resultStr;
        }
        /// <summary>
        /// Returns one query fragment per field, shaped name="+ expression +, meant to sit between
        /// the quote-and-ampersand pieces added by Put_FormCheckJs. The spec name serves both as
        /// the parameter name and as the control name, and an item without a '|' after its first
        /// character yields an empty string.
        /// </summary>
        public static string Ajax_FormJs(string errStr)
        {
            string resultStr = "";
            int iErrCs = 0;
            if (errStr.IndexOf("|") > 0)
            {
                string[] ErrArray = errStr.Split('|');
                switch (ErrArray[iErrCs + 1])
                {
                    // Types 11 and 7 contribute nothing; Put_FormCheckJs removes the empty slot
                    // this leaves.
                    case "11":
                        break;
                    case "7":
                        break;
                    case "12":
                        // Sends the checkbox's checked property, which reaches the server as the
                        // text true or false.
                        resultStr = ErrArray[iErrCs] + "=\"+ $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).checked +";
                        break;
                    case "13":
                        // Type 13 values pass through the page's UTMP before being appended.
                        resultStr = ErrArray[iErrCs] + "=\"+ UTMP($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value) +";
                        break;
                    case "14":
                        // Type 14 reads a textarea and passes its value through the page's UVBM.
                        resultStr = ErrArray[iErrCs] + "=\"+ UVBM($(\"textarea[name='" + ErrArray[iErrCs] + "']\").get(index).value) +";
                        break;
                    case "16":
                        // Type 16 reads the control by element id with .val(), so its id must
                        // equal the name given in the spec.
                        resultStr = ErrArray[iErrCs] + "=\" + $(\"#" + ErrArray[iErrCs] + "\").val() +";
                        break;
                    case "10":
                        // Type 10 values pass through the page's FormatDate before sending.
                        resultStr = ErrArray[iErrCs] + "=\"+ FormatDate($(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value) +";
                        break;
                    case "4":
                        resultStr = ErrArray[iErrCs] + "=\"+ $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value +";
                        break;
                    case "1":
                        // Type 1 reads the selected value of the select with that name.
                        resultStr = ErrArray[iErrCs] + "=\"+ $(\"select[name='" + ErrArray[iErrCs] + "']\").get(index).value +";
                        break;
                    default:
                        // All other types, including 0, 2, 3, 5, 6, 8, 9 and 15, send the raw
                        // value of the input with that name.
                        resultStr = ErrArray[iErrCs] + "=\"+ $(\"input[name='" + ErrArray[iErrCs] + "']\").get(index).value +";
                        break;
                }
            }
            return resultStr;
        }
        /// <summary>
        /// "获取本周一日期"
        /// </summary>
        /// <returns></returns>
        public static DateTime GetMondayDate()
        {
            // Uses the server's local clock, and the result keeps the current time of day.
            return GetMondayDate1(DateTime.Now);
        }
        /// <summary>
        /// "获取本周日日期"
        /// </summary>
        /// <returns></returns>
        public static DateTime GetSundayDate()
        {
            return GetSundayDate1(DateTime.Now);
        }
        /// <summary>
        /// 获取指定日期所在周的周一日期
        /// </summary>
        /// <param name="someDate"></param>
        /// <returns></returns>
        public static DateTime GetMondayDate1(DateTime someDate)
        {
            // DayOfWeek numbers Sunday as 0 up to Saturday as 6, so subtracting 1 counts days
            // since Monday. Sunday gives -1 and is moved to 6, so weeks run Monday to Sunday.
            // Wednesday gives 2, meaning two days back; Sunday goes back six days.
            int i = (int)someDate.DayOfWeek - 1;
            if (i == -1)
                i = 6;
            TimeSpan ts = new TimeSpan(i, 0, 0, 0);
            // Only whole days are subtracted, so someDate's time of day is kept.
            return someDate.Subtract(ts);
        }
        /// <summary>
        /// 获取本周日日期
        /// </summary>
        /// <param name="someDate"></param>
        /// <returns></returns>
        public static DateTime GetSundayDate1(DateTime someDate)
        {
            // A Sunday needs 0 days and returns the same date; any other day adds 7 minus its
            // number, so Wednesday (3) adds 4 days. This matches the Monday-to-Sunday week of
            // GetMondayDate1.
            int i = (int)someDate.DayOfWeek;
            if (i != 0)
                i = 7 - i;
            TimeSpan ts = new TimeSpan(i, 0, 0, 0);
            return someDate.Add(ts);
        }
        /// <summary>
        /// 读取执行人系统登录固定信息，登录中需要填充登录信息
        /// </summary>
        /// <returns></returns>
        public static string Readta02yhmc()
        {
            // Builds two lines of HTML from the session: staff number and name, then a type line
            // with qyytxfvxymc for user types 0, 1 and 2. Any other type, or a missing session
            // value, gives only the first line.
            string sLoginInfo = "";

            sLoginInfo = sLoginInfo + " <div>&nbsp;&nbsp;&nbsp;&nbsp;工号： " + HttpContext.Current.Session["qyytxfvyhgh"] + ""
                           + "【 " + HttpContext.Current.Session["qyytxfvyhxm"] + "】</div>";
            // Convert.ToString turns a missing session entry into an empty string, which matches
            // no case.
            switch (Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]))
            {
                case "0":
                    sLoginInfo = sLoginInfo + " <h6>&nbsp;&nbsp;&nbsp;&nbsp;类型：管理员  "
                                         + "【 " + HttpContext.Current.Session["qyytxfvxymc"] + "】</h6>";
                    break;
                case "1":
                    sLoginInfo = sLoginInfo + " <h6>&nbsp;&nbsp;&nbsp;&nbsp;类型：值班员  "
                     + "【 " + HttpContext.Current.Session["qyytxfvxymc"] + "】</h6>";
                    break;
                case "2":
                    sLoginInfo = sLoginInfo + " <h6>&nbsp;&nbsp;&nbsp;&nbsp;类型：教师用户  "
     + "【 " + HttpContext.Current.Session["qyytxfvxymc"] + "】</h6>";
                    break;
            }
            return sLoginInfo;
        }
        public static string Readfiyhlx(string fiyhlx)
        {
            // Maps "0" and "1" to their labels; any other value, including null, gives an empty
            // string.
            string sGetfiyhlx = "";
            switch (fiyhlx)
            {
                case "0":
                    sGetfiyhlx = sGetfiyhlx + "管理员";
                    break;
                case "1":
                    sGetfiyhlx = sGetfiyhlx + "用户";
                    break;
            }
            return sGetfiyhlx;
        }
        /// <summary>
        /// 将日期格式化成 yyyyMMdd 数字型编码
        /// </summary>
        /// <param name="Datetime1"></param>
        /// <returns>yyyyMMdd</returns>
        public static string ConDate(DateTime Datetime1)
        {
            // The custom format pads month and day with zeros, so the result is always eight
            // digits, the form YMdtodate reads back.
            string ConDate = Datetime1.ToString("yyyyMMdd");
            return ConDate;
        }
        /// <summary>
        ///将数字型日期YYYYMMDD转化为YYYY-MM-DD格式 
        /// </summary>
        /// <param name="yyyyMMdd">YYYYMMDD</param>
        /// <returns></returns>
        public static string YMdtodate(string yyyyMMdd)
        {
            string ConDate = "";
            // ParseExact throws FormatException unless the input is exactly eight digits forming a
            // valid date, and ArgumentNullException on null. Unlike YMdtodate1, there is no catch
            // here.
            ConDate = DateTime.ParseExact(yyyyMMdd, "yyyyMMdd", CultureInfo.CurrentCulture).ToString("yyyy-MM-dd");
            return ConDate;
        }
        /// <summary>
        /// 校验数字型日期yyyyMMddHHmmss，正确时原样返回，错误时返回“编码错误”
        /// </summary>
        /// <param name="yyyyMMddHHmmss">yyyyMMddHHmmss</param>
        /// <returns></returns>
        public static string YMdtodate1(string yyyyMMddHHmmss)
        {
            string ConDate = "";
            try
            {
                // The parsed value is only a check; on success the input comes back unchanged.
                // Anything that is not 14 digits forming a real date and time, such as a month of
                // 13, an hour of 24 or null, yields the error text.
                DateTime gDateTime = DateTime.ParseExact(yyyyMMddHHmmss, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                ConDate = yyyyMMddHHmmss;
            }
            catch
            {
                ConDate = "编码错误";
            }
            return ConDate;
        }
        /// <summary>
        /// 查询当前系统时间的星期几
        /// </summary>
        /// <returns></returns>
        public static string GetZhWeek()
        {
            // The zh-CN culture with the full-day pattern "dddd" gives the Chinese weekday name
            // for the server's current date.
            string ztweek = System.DateTime.Now.ToString("dddd", new CultureInfo("zh-cn"));
            return ztweek;
        }
        /// <summary>
        /// 去掉换行
        /// </summary>
        /// <param name="oldstr"></param>
        /// <returns></returns>
        public static string ZEduSub(string oldstr)
        {
            string newstr = oldstr;
            // Removes exactly one trailing CRLF, and only from strings longer than three
            // characters. "abc\r\n" becomes "abc" and "ab\r\n\r\n" becomes "ab\r\n", while "a\r\n"
            // and a lone trailing '\n' are left as they are. Null throws.
            if (oldstr.LastIndexOf("\r\n") >= -1 && oldstr.Length > 3 && oldstr.LastIndexOf("\r\n") == oldstr.Length - 2)
            {
                newstr = oldstr.Substring(0, oldstr.Length - 2);
            }
            return newstr;
        }
        /// <summary>
        /// 预约 1 
        /// </summary>
        /// <param name="Datetimestr"></param>
        /// <param name="fijyxh"></param>
        /// <param name="week"></param>
        /// <param name="jcrq"></param>
        /// <param name="Getfvyhxm"></param>
        /// <param name="fidxsl"></param>
        /// <returns></returns>
        public static string GetClass0(string Datetimestr, string fidxid, int fijyxh, int week, string jcrq, string Getfvyhxm, int fidxsl, int pljy4, int pljy6, int pljy7)
        {
            //当前班级类型 ；/*0 可用  1 ：特殊日 当天  2：固定节次   不可用：3 开放日  4 批量禁用 6周六禁用  7周日禁用*/
            string sClassType = "jsuse";
            // Returns the CSS class for a booking cell: jsred, jsuse, jshas_use, jsmy or jsno_use.
            // Both date arguments go through Convert.ToInt32 and must be numeric strings. When
            // Datetimestr is not later than jcrq, the cell is jsred and nothing else is examined.
            if (Convert.ToInt32(jcrq) >= Convert.ToInt32(Datetimestr))
            {
                sClassType = "jsred";
            }
            else
            {
                // A non-empty Getfvyhxm marks a slot that already has bookings, and Hasrw then
                // sums fidxsl over the tb06yyjh rows for this date code, object and period. An
                // empty Getfvyhxm falls through to the blocking rules below.
                if (Getfvyhxm != "")
                {
                    //  已建任务数量
                    int Hasrw = QHDEDUMYSQL.SumFiled("tb06yyjh", " fvrqbm='" + Datetimestr + "'  and fidxid=" + fidxid + " and fijcxh=" + fijyxh + " ", "fidxsl");
                    //有可能是分级管理人员
                    if (Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]) == "0")
                    {
                        // For session user type 0, a booked slot is always shown as taken.
                        sClassType = "jshas_use";
                    }
                    else
                    {
                        // Other users may still join a partly filled slot. With fidxsl 3, a Hasrw
                        // of 1 or 2 keeps jsuse; a Hasrw of 0 or 3, or a capacity of 1, gives
                        // jshas_use.
                        if (fidxsl > 1 && Hasrw < fidxsl && Hasrw != 0)
                        {
                            sClassType = "jsuse";
                        }
                        else
                        {
                            sClassType = "jshas_use";
                        }
                    }
                    //任务本人处理
                    if (Getfvyhxm.IndexOf(Convert.ToString(HttpContext.Current.Session["qyytxfvyhxm"])) > -1)
                    {
                        // The name test runs last and overrides the previous result, so any slot
                        // whose Getfvyhxm contains the session user's name is jsmy, even for type
                        // 0.
                        sClassType = "jsmy";
                    }

                }
                else
                {
                    // Three tb05pljy counts for this object. Type 3 rows count when their
                    // fvjyks-to-fvjyjs range covers the date code. Type 4 and type 5 rows count
                    // when fvjyks equals the date code and fvjyjs the period number. The range
                    // test compares text, which follows date order only for codes of equal width.
                    int flag = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=3  and fidxid=" + fidxid + " and fvjyks<='" + Datetimestr + "'  and fvjyjs>='" + Datetimestr + "'");
                    int flag1 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=4  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
                    int flag2 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=5  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
                    //批量禁用
                    if (fijyxh == 4 && pljy4 > 0)
                    {
                        // The checks run in order, and each one overwrites the result. Period 4
                        // with pljy4, week 6 with pljy6, week 7 with pljy7, and type 3 or type 4
                        // rows all set jsno_use.
                        sClassType = "jsno_use";
                    }
                    if (week == 6 && pljy6 > 0)
                    {
                        sClassType = "jsno_use";
                    }
                    if (week == 7 && pljy7 > 0)
                    {
                        sClassType = "jsno_use";
                    }
                    if (flag > 0)
                    {
                        sClassType = "jsno_use";
                    }
                    if (flag1 > 0)
                    {
                        sClassType = "jsno_use";
                    }
                    // The type 5 test comes last and reopens the slot, whatever blocked it above.
                    // A week-6 slot with pljy6 of 1 and a type 5 row for that date and period ends
                    // as jsuse.
                    if (flag2 > 0)
                    {
                        sClassType = "jsuse";
                    }
                }
            }
            return sClassType;
        }
        /// <summary>
        /// 调整 1
        /// </summary>
        /// <param name="Datetimestr"></param>
        /// <param name="fijyxh"></param>
        /// <param name="week"></param>
        /// <param name="Getfvyhxm"></param>
        /// <returns></returns>
        public static string GetClass1(string Datetimestr, string fidxid, int fijyxh, int week, string Getfvyhxm, int pljy4, int pljy6, int pljy7)
        {
            //当前班级类型 ；/*0 可用  1 ：特殊日 当天  2：固定节次   不可用：3 开放日  4 批量禁用 6周六禁用  7周日禁用*/
            string sClassType = "jsuse";
            // Applies the same blocking rules as GetClass0, without the jcrq cutoff, the session
            // user-type branch or jsmy. For a booked slot, the capacity is read from tb04dxmc by
            // object id instead of being passed in.
            if (Getfvyhxm != "")
            {
                //  已建任务数量
                int Hasrw = QHDEDUMYSQL.SumFiled("tb06yyjh", " fvrqbm='" + Datetimestr + "'  and fidxid=" + fidxid + " and fijcxh=" + fijyxh + " ", "fidxsl");
                int fidxsl = Convert.ToInt32( QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid  ));
                // With a capacity of 3, a Hasrw of 1 or 2 gives jshas1_use, while 0 or 3 gives
                // jshas_use.
                if (Hasrw > 0 && Hasrw < fidxsl)
                {
                    sClassType = "jshas1_use";
                }
                else
                {
                    sClassType = "jshas_use";
                }
                
            }
        
            else
            {
                // These three counts and their override order match GetClass0, with the type 5
                // test last and reopening the slot.
                int flag = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=3  and fidxid=" + fidxid + " and fvjyks<='" + Datetimestr + "'  and fvjyjs>='" + Datetimestr + "'");
                int flag1 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=4  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
                int flag2 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=5  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
                //批量禁用
                if (fijyxh == 4 && pljy4 > 0)
                {
                    sClassType = "jsno_use";
                }
                if (week == 6 && pljy6 > 0)
                {
                    sClassType = "jsno_use";
                }
                if (week == 7 && pljy7 > 0)
                {
                    sClassType = "jsno_use";
                }
                if (flag > 0)
                {
                    sClassType = "jsno_use";
                }
                if (flag1 > 0)
                {
                    sClassType = "jsno_use";
                }
                if (flag2 > 0)
                {
                    sClassType = "jsuse";
                }
            }
            return sClassType;
        }

        /// <summary>
        /// 左侧导航条
        /// </summary>
        /// <param name="fiyhlx">用户类型</param>
        /// <returns></returns>
        public static string NavMenu(string fiyhlx)
        {
            // Builds the whole left navigation as one HTML string. It holds a collapsed title bar,
            // two panels of room choices from QHDEDUMYSQL.GetSeleRoom1 (YYJH and JHTZ), the user
            // block, and links chosen by fiyhlx. The type label in the user block comes from the
            // session, while the set of links follows the argument.
            string sNavMenu = "";
            sNavMenu = sNavMenu + "  <!-- 左侧菜单内容 -->\r\n";
            sNavMenu = sNavMenu + "  <div class=\"navoff\" id=\"navonbtn\">\r\n";
            sNavMenu = sNavMenu + "      <div class=\"title\">\r\n";
            // The app setting mnxtmc must exist; a missing key returns null and ToString throws
            // NullReferenceException. The same applies at the second title below.
            sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\">" + System.Configuration.ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>\r\n";
            sNavMenu = sNavMenu + "        <div class=\"button-s iconfont\" title=\"展开导航菜单\" style=\"cursor:pointer;\">&#xe708;</div>\r\n";
            sNavMenu = sNavMenu + "      </div>\r\n";
            sNavMenu = sNavMenu + "    </div>\r\n";

            //预约功能
            sNavMenu = sNavMenu + "  <div class=\"regionbiu\" id=\"orderbiu\">\r\n";
            // The panel markup returned by QHDEDUMYSQL is inserted unchanged.
            sNavMenu = sNavMenu + QHDEDUMYSQL.GetSeleRoom1("YYJH");
            sNavMenu = sNavMenu + "    </div>\r\n";
            //计划调整
            sNavMenu = sNavMenu + "<div class=\"regionbiu\" id=\"trimbiu\">\r\n";
            sNavMenu = sNavMenu + QHDEDUMYSQL.GetSeleRoom1("JHTZ");
            sNavMenu = sNavMenu + "        </div>";

            sNavMenu = sNavMenu + "    <div class=\"nav\" id=\"nav\">\r\n";
            sNavMenu = sNavMenu + "      <div class=\"title\">\r\n";
            sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\">" + System.Configuration.ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>\r\n";
            sNavMenu = sNavMenu + "        <div class=\"button-s iconfont\" id=\"navoffbtn\" title=\" 关闭导航菜单\" style=\"cursor:pointer;\">&#xe708;</div>\r\n";
            sNavMenu = sNavMenu + "      </div>\r\n";
            sNavMenu = sNavMenu + "      <div class=\"user\">\r\n";
            sNavMenu = sNavMenu + " <div class=\"user-id\">工号： " + HttpContext.Current.Session["qyytxfvyhgh"] + "【 " + HttpContext.Current.Session["qyytxfvyhxm"] + "】</div>";
            switch (Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]))
            {
                case "0":
                    sNavMenu = sNavMenu + " <div class=\"user-type\">类型：管理员  </div>";
                    break;
                case "1":
                    sNavMenu = sNavMenu + " <div class=\"user-type\">类型：用户  </div>";
                    break;
            }
            // Shows the eight-digit yyyyMMdd code from ConDate followed by the Chinese weekday
            // from GetZhWeek.
            sNavMenu = sNavMenu + "        <div class=\"user-date\">时间：" + TALDARIO_PUBLIC.ConDate(DateTime.Now) + "--" + TALDARIO_PUBLIC.GetZhWeek() + "</div>\r\n";
            sNavMenu = sNavMenu + "      </div>\r\n";
            sNavMenu = sNavMenu + "    <!-- 以上为公共导航部分 -->\r\n";


            // Only "0" and "1" get a link box; any other value adds no links, but the outer nav
            // div is still closed below, so the markup stays balanced.
            switch (fiyhlx)
            {
                case "1":
                    sNavMenu = sNavMenu + "      <div class=\"navbox\" id=\"navbox\">\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"ebzkb.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6fc;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">当周计划</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\" class=\"item\" id=\"orderbtn\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe738;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">预约计划</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    //分级管理员可选权限
                    if (QHDEDUMYSQL.Countrecord("tb04dxmc", " figlid=" + Convert.ToString(HttpContext.Current.Session["qyytxid"])) > 0)
                    {
                        // Type 1 users see adjustment, bulk disable and object settings only when
                        // at least one tb04dxmc row has figlid equal to the session value qyytxid.
                        sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\" class=\"item\"  id=\"trimbtn\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6ef;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">计划调整</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                        sNavMenu = sNavMenu + "        <a href=\"fpljy.aspx\" class=\"item\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe701;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">批量禁用</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                        sNavMenu = sNavMenu + "        <a href=\"fdxsz.aspx\" class=\"item\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6e9;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">对象设置</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                    }
                    else
                    {
                        // Otherwise the adjustment link is still written but hidden, so an element
                        // with id trimbtn exists for every user type that gets a link box.
                        sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\" style=\"display:none;\" class=\"item\"  id=\"trimbtn\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6ef;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">计划调整</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                    }
                    sNavMenu = sNavMenu + "        <a href=\"zzlxg.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe711;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">资料修改</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";

                    sNavMenu = sNavMenu + "        <a href=\"zmmxg.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe702;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">密码修改</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    // The invite-code link appears only when fbsfzc of ta01xtpz row 1 reads "1";
                    // this query runs on every call.
                    if (Convert.ToString(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfzc", " id=1")) == "1")
                    {
                        sNavMenu = sNavMenu + "        <a href=\"zyqbm.aspx\" class=\"item\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe730;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">邀 请 码</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                    }
                    // Logout is a clickable div calling loginout(), which the page must define.
                    sNavMenu = sNavMenu + "          <div class=\"item\" id=\"exit\" onclick=\"loginout();\" style=\"cursor:pointer;\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe70b;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\" >退出登录</div>\r\n";
                    sNavMenu = sNavMenu + "        </div>\r\n";
                    sNavMenu = sNavMenu + "      </div>\r\n";
                    break;
                case "0"://管理员用户
                    sNavMenu = sNavMenu + "      <div class=\"navbox\" id=\"navbox\">\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"ebzkb.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6fc;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">当周计划</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\" class=\"item\" id=\"orderbtn\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe738;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">查看预约</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";      
                    // Administrators also receive the trimbtn element, always hidden.
                    sNavMenu = sNavMenu + "        <a href=\"javascript:void(0);\" style=\"display:none;\" class=\"item\"  id=\"trimbtn\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6ef;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">计划调整</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"ddxsz.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe6e9;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">对象管理</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"dxtsz.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe71e;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">系统设置</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"dyhgl.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe737;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">用户管理</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"drzjl.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe717;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">日志记录</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"zzlxg.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe711;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">资料修改</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    sNavMenu = sNavMenu + "        <a href=\"zmmxg.aspx\" class=\"item\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe702;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\">密码修改</div>\r\n";
                    sNavMenu = sNavMenu + "        </a>\r\n";
                    if (Convert.ToString(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfzc", " id=1")) == "1")
                    {
                        sNavMenu = sNavMenu + "        <a href=\"zyqbm.aspx\" class=\"item\">\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe730;</div>\r\n";
                        sNavMenu = sNavMenu + "          <div class=\"item-txt\">邀 请 码</div>\r\n";
                        sNavMenu = sNavMenu + "        </a>\r\n";
                    }
                    sNavMenu = sNavMenu + "          <div class=\"item\" id=\"exit\"  onclick=\"loginout();\" style=\"cursor:pointer;\">\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-img iconfont\">&#xe70b;</div>\r\n";
                    sNavMenu = sNavMenu + "          <div class=\"item-txt\" >退出登录</div>\r\n";
                    sNavMenu = sNavMenu + "        </div>\r\n";
                    sNavMenu = sNavMenu + "      </div>\r\n";
                    break;
                default:
                    break;
            }

            sNavMenu = sNavMenu + " <!-- 以上为导航分支 -->\r\n";
            sNavMenu = sNavMenu + "    </div>";
            sNavMenu = sNavMenu + " \r\n";

            return sNavMenu;
        }
        /// <summary>
        /// 固定模块  1-8独立的页面 每次点击调出独立的选择项（主要用于移动端）
        /// </summary>
        /// <returns></returns>
        public static string NavMenuSele1()
        {
            // Returns a script plus a modal for picking a room group for booking. SeleRoom1 sets
            // the heading and opens #jsSeleRoom1 as a layer page layer, keeping its index in
            // layer_index1 so that cancSele1 can close it. cancSele1 also closes layer_index,
            // which the page must declare. The list inside comes from
            // QHDEDUMYSQL.GetSeleRoom("1").
            string sNavMenu = "";
            sNavMenu = sNavMenu + " \r\n";
            sNavMenu = sNavMenu + "  <!--预约计划选择教室组弹窗开始-->\r\n";
            sNavMenu = sNavMenu + "     <script type=\"text/javascript\">\r\n";
            sNavMenu = sNavMenu + "          var layer_index1;\r\n";
            sNavMenu = sNavMenu + "        function SeleRoom1(title, id) {\r\n";
            sNavMenu = sNavMenu + "            $(\"#jswintitle\").html(title);\r\n";
            sNavMenu = sNavMenu + "            layer_index1 = layer.open({\r\n";
            sNavMenu = sNavMenu + "                type: 1,\r\n";
            sNavMenu = sNavMenu + "                title: false,\r\n";
            sNavMenu = sNavMenu + "                closeBtn: 0,\r\n";
            sNavMenu = sNavMenu + "                shift: false,\r\n";
            sNavMenu = sNavMenu + "                content: $(\"#jsSeleRoom1\"),\r\n";
            sNavMenu = sNavMenu + "            });\r\n";
            sNavMenu = sNavMenu + "        }\r\n";
            sNavMenu = sNavMenu + "\r\n";
            sNavMenu = sNavMenu + "        //关闭弹出\r\n";
            sNavMenu = sNavMenu + "        function cancSele1() {\r\n";
            sNavMenu = sNavMenu + "            layer.close(layer_index1);\r\n";
            sNavMenu = sNavMenu + "            layer.close(layer_index);\r\n";
            sNavMenu = sNavMenu + "           // clearWin();\r\n";
            sNavMenu = sNavMenu + "        }\r\n";
            sNavMenu = sNavMenu + "     </script>\r\n";
            sNavMenu = sNavMenu + " \r\n";
            sNavMenu = sNavMenu + "     <!--选择教室组弹窗-->\r\n";
            sNavMenu = sNavMenu + "                <div id=\"jsSeleRoom1\" class=\"modal fade bs-example-modal-lg in\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"true\" style=\"margin-top:70px; padding-right: 17px;\">\r\n";
            sNavMenu = sNavMenu + "                    <div class=\"modal-dialog modal-lg\">\r\n";
            sNavMenu = sNavMenu + "                        <div class=\"modal-content\" style=\"padding: 15px\">\r\n";
            sNavMenu = sNavMenu + "                            <div class=\"modal-header\">\r\n";
            sNavMenu = sNavMenu + "                                <button type=\"button\" onclick=\"cancSele1()\" class=\"close\" data-dismiss=\"modal\">\r\n";
            sNavMenu = sNavMenu + "                                    <span aria-hidden=\"true\">×</span>\r\n";
            sNavMenu = sNavMenu + "                                </button>\r\n";
            sNavMenu = sNavMenu + "                                <h2 class=\"modal-title\" id=\"jswintitle\">预约计划--选择教室组</h2>\r\n";
            sNavMenu = sNavMenu + "                            </div>\r\n";
            sNavMenu = sNavMenu + "                            <form class=\"form-horizontal form-label-left\" novalidate=\"\" style=\"margin-top: 20px\">\r\n";
            sNavMenu = sNavMenu + "                              \r\n";

            sNavMenu = sNavMenu + QHDEDUMYSQL.GetSeleRoom("1");

            sNavMenu = sNavMenu + "                                   \r\n";
            sNavMenu = sNavMenu + "                                <div class=\"ln_solid\"></div>\r\n";
            sNavMenu = sNavMenu + "                                <div class=\"form-group\">\r\n";
            sNavMenu = sNavMenu + "                                    <div class=\"col-md-6 col-md-offset-3\">\r\n";
            sNavMenu = sNavMenu + "                                        <button onclick=\"cancSele1()\" type=\"button\" class=\"btn btn-default\" data-dismiss=\"modal\">关闭</button>\r\n";
            sNavMenu = sNavMenu + "                                    </div>\r\n";
            sNavMenu = sNavMenu + "                                </div>\r\n";
            sNavMenu = sNavMenu + "                            </form>\r\n";
            sNavMenu = sNavMenu + "                        </div>\r\n";
            sNavMenu = sNavMenu + "                    </div>\r\n";
            sNavMenu = sNavMenu + "                </div>\r\n";
            sNavMenu = sNavMenu + "            <!--选择教室组 弹窗-->\r\n";
            sNavMenu = sNavMenu + "     <!--预约计划选择教室组弹窗结束-->";

            return sNavMenu;
        }
        /// <summary>
        /// 固定模块  0-9独立的页面 每次点击调出独立的选择项（主要用于移动端）
        /// </summary>
        /// <returns></returns>
        public static string NavMenuSele0()
        {
            // Mirrors NavMenuSele1 with the suffix 0, a heading for plan adjustment and the list
            // from GetSeleRoom("0"). Because its function, variable and div names differ, both
            // popups can be placed on one page.
            string sNavMenu = "";
            sNavMenu = sNavMenu + " \r\n";
            sNavMenu = sNavMenu + "  <!--计划调整选择教室组弹窗开始-->\r\n";
            sNavMenu = sNavMenu + "     <script type=\"text/javascript\">\r\n";
            sNavMenu = sNavMenu + "          var layer_index0;\r\n";
            sNavMenu = sNavMenu + "        function SeleRoom0(title, id) {\r\n";
            sNavMenu = sNavMenu + "            $(\"#jswintitle\").html(title);\r\n";
            sNavMenu = sNavMenu + "            layer_index0 = layer.open({\r\n";
            sNavMenu = sNavMenu + "                type: 1,\r\n";
            sNavMenu = sNavMenu + "                title: false,\r\n";
            sNavMenu = sNavMenu + "                closeBtn: 0,\r\n";
            sNavMenu = sNavMenu + "                shift: false,\r\n";
            sNavMenu = sNavMenu + "                content: $(\"#jsSeleRoom0\"),\r\n";
            sNavMenu = sNavMenu + "            });\r\n";
            sNavMenu = sNavMenu + "        }\r\n";
            sNavMenu = sNavMenu + "\r\n";
            sNavMenu = sNavMenu + "        //关闭弹出\r\n";
            sNavMenu = sNavMenu + "        function cancSele0() {\r\n";
            sNavMenu = sNavMenu + "            layer.close(layer_index0);\r\n";
            sNavMenu = sNavMenu + "            layer.close(layer_index);\r\n";
            sNavMenu = sNavMenu + "           // clearWin();\r\n";
            sNavMenu = sNavMenu + "        }\r\n";
            sNavMenu = sNavMenu + "     </script>\r\n";
            sNavMenu = sNavMenu + " \r\n";
            sNavMenu = sNavMenu + "     <!--选择教室组弹窗-->\r\n";
            sNavMenu = sNavMenu + "                <div id=\"jsSeleRoom0\" class=\"modal fade bs-example-modal-lg in\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"true\" style=\"margin-top:70px; padding-right: 17px;\">\r\n";
            sNavMenu = sNavMenu + "                    <div class=\"modal-dialog modal-lg\">\r\n";
            sNavMenu = sNavMenu + "                        <div class=\"modal-content\" style=\"padding: 15px\">\r\n";
            sNavMenu = sNavMenu + "                            <div class=\"modal-header\">\r\n";
            sNavMenu = sNavMenu + "                                <button type=\"button\" onclick=\"cancSele0()\" class=\"close\" data-dismiss=\"modal\">\r\n";
            sNavMenu = sNavMenu + "                                    <span aria-hidden=\"true\">×</span>\r\n";
            sNavMenu = sNavMenu + "                                </button>\r\n";
            sNavMenu = sNavMenu + "                                <h2 class=\"modal-title\" id=\"jswintitle\">计划调整--选择教室组</h2>\r\n";
            sNavMenu = sNavMenu + "                            </div>\r\n";
            sNavMenu = sNavMenu + "                            <form class=\"form-horizontal form-label-left\" novalidate=\"\" style=\"margin-top: 20px\">\r\n";
            sNavMenu = sNavMenu + "                              \r\n";

            sNavMenu = sNavMenu + QHDEDUMYSQL.GetSeleRoom("0");

            sNavMenu = sNavMenu + "                                   \r\n";
            sNavMenu = sNavMenu + "                                <div class=\"ln_solid\"></div>\r\n";
            sNavMenu = sNavMenu + "                                <div class=\"form-group\">\r\n";
            sNavMenu = sNavMenu + "                                    <div class=\"col-md-6 col-md-offset-3\">\r\n";
            sNavMenu = sNavMenu + "                                        <button onclick=\"cancSele0()\" type=\"button\" class=\"btn btn-default\" data-dismiss=\"modal\">关闭</button>\r\n";
            sNavMenu = sNavMenu + "                                    </div>\r\n";
            sNavMenu = sNavMenu + "                                </div>\r\n";
            sNavMenu = sNavMenu + "                            </form>\r\n";
            sNavMenu = sNavMenu + "                        </div>\r\n";
            sNavMenu = sNavMenu + "                    </div>\r\n";
            sNavMenu = sNavMenu + "                </div>\r\n";
            sNavMenu = sNavMenu + "            <!--选择教室组 弹窗-->\r\n";
            sNavMenu = sNavMenu + "     <!--计划调整选择教室组弹窗结束-->";

            return sNavMenu;
        }
        /// <summary>
        /// 将内容写入文件，成功返回1，失败返回0
        /// </summary>
        /// <param name="filename">文件生成路径</param>
        /// <param name="filestr">文件内容</param>
        public static int WriteFile(string filename, string filestr)
        {
            // FileMode.Create makes the file or truncates an existing one, and a StreamWriter over
            // a stream writes UTF-8 without a byte-order mark. The using block releases the stream
            // even if writing throws. Any exception, such as a missing folder or denied access,
            // returns 0.
            int iOK = 0;
            try
            {
                using (FileStream fs1 = new FileStream(filename, FileMode.Create))
                {
                    StreamWriter sw = new StreamWriter(fs1);
                    sw.Write(filestr);
                    sw.Flush();

                    sw.Close();
                    fs1.Close();
                }
                iOK = 1;
            }
            catch
            {
                iOK = 0;
            }
            return iOK;
        }
        #region //定义选择下拉框区域
        /// <summary>
        /// 返回系统文件目录名称
        /// </summary>
        /// <param name="srcFilename">原生文件路径</param>
        /// <param name="BZ">批次系统</param>
        /// <returns></returns>
        public static string DateToFileName(string srcFilename, string BZ)
        {
            string filename = "";
            // Only the extension of srcFilename is kept, dot included. BZ "img" with "photo.JPG"
            // gives "img_" plus 14 digits plus ".JPG", and a name without an extension gets none.
            // Two calls within the same second produce the same name.
            filename = System.DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(srcFilename);
            return BZ + "_" + filename;
        }
        /// <summary>
        /// 生成下拉选择框
        /// </summary>
        /// <param name="Selename">下拉框名称</param>
        /// <param name="KJZCLB">真实值0|真实值1|真实值2</param>
        /// <param name="DQXZZ">当前选中的真实值</param>
        /// <param name="WZC">文字0|文字1|文字2(与真实值相互关联)</param>
        /// <param name="Swidth">宽度(px)</param>
        /// <returns></returns>
        public static string RSELECT1(string Selename, string KJZCLB, string DQXZZ, string WZC, string Swidth)
        {
            string strRuturn = "";
            string[] KJZCLB1, WZC1;
            string strSele; int i;
            // Selename serves as both the name and the id of the select.
            strRuturn = strRuturn + "<select name=\"" + Selename + "\" id=\"" + Selename + "\" style=\"width:" + Swidth + "px;\">";

            KJZCLB1 = KJZCLB.Split('|');
            WZC1 = WZC.Split('|');
            strSele = "";
            // Values and labels are paired by position, so WZC needs at least as many '|' parts as
            // KJZCLB or indexing throws. With "0|1", "No|Yes" and DQXZZ "1", the second option is
            // marked selected. Matching is exact and case-sensitive, and duplicate values are all
            // marked.
            for (i = 0; i < KJZCLB1.Length; i++)
            {
                if (DQXZZ == KJZCLB1[i]) { strSele = " selected=\"selected\" "; } else { strSele = ""; }
                strRuturn = strRuturn + "<option value =\"" + KJZCLB1[i] + "\"  " + strSele + ">" + WZC1[i] + "</option>";
            }
            strRuturn = strRuturn + "</select>";
            return strRuturn;
        }
        #endregion
        #region   压缩文件
        /// <summary>
        /// 压缩文件夹,strFile:源文件夹，strZip:压缩后文件路径
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strZip"></param>
        /// <returns></returns>
        public static string ZipFile(string strFile, string strZip)
        {
            // An empty strFile throws IndexOutOfRangeException here. Ending the path with a
            // separator lets zip cut entry names just after it.
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            // File.Create overwrites an existing archive. The stream is closed in finally even if
            // zip throws, which can leave a partial file behind.
            ZipOutputStream s = new ZipOutputStream(File.Create(strZip));
            try
            {
                // Sets the Deflate level to 6 on its 0 to 9 scale.
                s.SetLevel(6);
                zip(strFile, s, strFile);
                // Finish writes the archive's central directory, which a reader needs to list the
                // entries.
                s.Finish();
            }
            finally
            {
                s.Close();
            }
            // Always returns an empty string; failures surface as exceptions.
            return "";
        }
        /// <summary>
        /// Walks strFile recursively and adds every file as an entry named relative to strRoot.
        /// Folders get no entry of their own, so empty folders are left out. strRoot must end with
        /// a separator, as ZipFile ensures.
        /// </summary>
        public static string zip(string strFile, ZipOutputStream s, string strRoot)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            string[] filenames = Directory.GetFileSystemEntries(strFile);
            foreach (string file in filenames)// 遍历所有的文件和目录
            {
                if (Directory.Exists(file))
                {
                    // strRoot is passed down unchanged, so nested files keep their subfolder path
                    // inside the archive.
                    zip(file, s, strRoot);
                }

                else // 否则直接压缩文件
                {
                    //打开压缩文件
                    FileStream fs = File.OpenRead(file);
                    // Each file is read whole into one buffer with a single Read call, so memory
                    // use grows with the largest file.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // strRoot ends with a separator, so LastIndexOf finds its last character and
                    // the name starts right after the root. Root D:\in\ and file D:\in\sub\a.txt
                    // give sub\a.txt.
                    string entryName = file.Substring(strRoot.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    ZipEntry entry = new ZipEntry(entryName);
                    // Entries get the current time, not the file's own timestamp.
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    fs.Close();
                    // Size and CRC are set before PutNextEntry so that the entry header carries
                    // them.
                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
            return "";
        }
        #endregion
        /// <summary>
        /// 学校信息具体可以选择从数据文件读取
        /// </summary>
        /// <returns></returns>
        public static string Readxnxq()
        {
            // Returns the same mnxtmc setting shown in the NavMenu title; a missing key throws
            // NullReferenceException.
            return System.Configuration.ConfigurationManager.AppSettings["mnxtmc"].ToString();
        }
        /// <summary>
        /// 取字符串最后 num 个字符
        /// </summary>
        /// <param name="str"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string GetLastStr(string str, int num)
        {
            int iBegin = 0;
            // "abcdef" with 3 gives "def", and a string no longer than num comes back whole. A
            // negative num makes Substring throw, and a null str throws on Length.
            if (str.Length > num)
            {
                iBegin = str.Length - num;
                str = str.Substring(iBegin, num);
            }
            return str;
        }
        /// <summary>
        /// set cookie
        /// </summary>
        /// <param name="strName">name</param>
        /// <param name="strValue">value</param>
        /// <param name="iDay">day</param>
        /// <returns></returns>
        public static string SetCookies(string strName, string strValue, int iDay)
        {
            HttpCookie aCookie;
            string flagStr;
            try
            {
                aCookie = new HttpCookie(strName);
                // The expiry is the server's local time plus iDay days. A value of 0 expires the
                // cookie at once, and a negative value sets a past date, which browsers treat as
                // deleting it.
                aCookie.Expires = System.DateTime.Now.AddDays(iDay);
                aCookie.Value = strValue;
                HttpContext.Current.Response.Cookies.Add(aCookie);
                flagStr = "true";
            }
            catch
            {
                // The text "false" is returned only when an exception occurs, for example when
                // there is no current request.
                flagStr = "false";
            }
            return flagStr;
        }

        /// <summary>
        /// 读取cookie
        /// </summary>
        /// <param name="strName">name</param>
        /// <returns></returns>
        public static string GetCookies(string strName)
        {
            //判断Cookie是否存在
            HttpCookie aCookie = HttpContext.Current.Request.Cookies[strName];
            // Returns null when the request has no cookie of that name, so callers must check
            // before use.
            if (aCookie != null)
                return aCookie.Value.ToString();
            return null;
        }

        /// <summary>
        /// 未注册提示处理，其他情况返回单位名称
        /// </summary>
        /// <param name="BZ">标志</param>
        /// <param name="GRAY">页面滤镜</param>
        /// <returns></returns>
        public static string EduBug(string BZ, string GRAY)
        {
            // BZ selects a branch. "2018GRAY" writes a notice in front of fntzxx of ta01xtpz row
            // 1, and "2019GRAY" overwrites fvdxmc in every tb04dxmc row; both of these return an
            // empty string. Any other value returns the mnxtdw setting.
            string rStr = "";
            string tStr = "";
            int i;
            switch (BZ)
            {
                case "2018GRAY":
                    tStr = " 请贵单位注册本系统  ";
                    // One copy before the loop plus ten inside it makes eleven copies of the
                    // notice.
                    for (i = 0; i < 10; i++)
                    {

                        tStr = tStr + " 请贵单位注册本系统  ";
                    }
                    tStr = tStr + " <br/> \r\n  ";

                    // The old fntzxx is read back and appended after the notice, so each call
                    // stacks another eleven copies in front.
                    QHDEDUMYSQL.UpdateRecord("ta01xtpz", " fntzxx='" + tStr + QHDEDUMYSQL.GetIdContent("ta01xtpz", "fntzxx", " id=1") + "'", " id=1 ");
                    break;
                case "2019GRAY":
                    tStr = " 请贵单位注册本系统  ";
                    // One copy before the loop plus two inside it makes three copies.
                    for (i = 0; i < 2; i++)
                    {

                        tStr = tStr + " 请贵单位注册本系统  ";
                    }

                    // The filter " 1=1 " matches every row of tb04dxmc.
                    QHDEDUMYSQL.UpdateRecord("tb04dxmc", " fvdxmc='" + tStr + "'" , " 1=1 " );
                    break;
                default:
                    // The app setting mnxtdw must exist; a missing key throws
                    // NullReferenceException at ToString.
                    rStr = (System.Configuration.ConfigurationManager.AppSettings["mnxtdw"].ToString() ?? "");
                    break;
            }
            if (BZ == "" || BZ == null) { rStr = (System.Configuration.ConfigurationManager.AppSettings["mnxtdw"].ToString() ?? ""); }
            return rStr;
        }
        #endregion
    }
}
