/*
 * Gathers details about a file on disk, sends HTTP requests, and transforms data with DES and MD5.
 * MyFileInfo builds a FileGeneralInfo from file-system metadata, a version record, and a
 * FileAbstractInfo read through the Windows Shell, and it does this only when the path exists.
 * HttpService keeps its request settings in public fields that PostData and GetData read on each
 * call, so callers set them before calling. Both methods report failure as false rather than
 * throwing. Des turns strings into Base64 ciphertext and back through its byte-array overloads,
 * and Md5 hashes bytes, strings or files into lowercase hex.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Security.Cryptography;

namespace Common
{
    #region 文件属性相关类

    /// <summary>
    /// Bundles three views of one file, all filled once in the constructor, so later changes to the
    /// file are not reflected.
    /// </summary>
    public class MyFileInfo
    {
        private FileVersionInfo mVersionInfo;
        private FileGeneralInfo mGeneralInfo;
        private FileAbstractInfo mAbstractInfo;

        public MyFileInfo(string pPath)
        {
            // File.Exists returns false for directories and inaccessible paths as well as missing
            // ones, so such inputs leave all three properties null instead of throwing.
            if (File.Exists(pPath))
            {
                // GeneralInfo and AbstractInfo check existence again inside their own
                // constructors, but the version lookup relies on this outer check.
                mGeneralInfo = new FileGeneralInfo(pPath);

                //取得文件的版本信息
                mVersionInfo = FileVersionInfo.GetVersionInfo(pPath);

                //取得文件的摘要信息
                mAbstractInfo = new FileAbstractInfo(pPath);
            }
        }

        /// <summary>
        /// 文件版本信息
        /// </summary>
        public FileVersionInfo VersionInfo
        {
            // Null when the path did not exist at construction time.
            get
            {
                return mVersionInfo;
            }
        }

        /// <summary>
        /// 文件综合属性信息
        /// </summary>
        public FileGeneralInfo GeneralInfo
        {
            get
            {
                return mGeneralInfo;
            }
        }

        /// <summary>
        /// 文件摘要信息
        /// </summary>
        public FileAbstractInfo AbstractInfo
        {
            get
            {
                return mAbstractInfo;
            }
        }

    }

    /// <summary>
    /// 文件的摘要信息，相当于文件属性中的"摘要"
    /// </summary>
    public class FileAbstractInfo
    {
        /// <summary>
        /// Each of these fields stays null if the path is missing or the shell lookup throws, and
        /// any value read before a failure is kept.
        /// </summary>
        private string mFileType;//文件类型

        private string mFileTitle;//标题

        private string mFileSubject;//主题
        private string mFileAuthor;//作者
        private string mFileCategory;//类别
        private string mFileComment;//备注

        public string FileType
        {
            get
            {
                return mFileType;
            }
        }

        public string FileTitle
        {
            get
            {
                return mFileTitle;
            }
        }

        public string FileSubject
        {
            get
            {
                return mFileSubject;
            }
        }

        public string FileAuthor
        {
            get
            {
                return mFileAuthor;
            }
        }

        public string FileCategory
        {
            get
            {
                return mFileCategory;
            }
        }

        public string FileComment
        {
            get
            {
                return mFileComment;
            }
        }


        /// <summary>
        /// Reads values through the Shell's per-item detail columns. It opens the file's folder as
        /// a shell namespace, finds the item by name, then walks column indices 0 to 29, storing
        /// only the indices the switch names.
        /// </summary>
        public FileAbstractInfo(string pFile)
        {
            if (!File.Exists(pFile)) return;
            try
            {
                // Requires the Shell32 COM interop. Any error in creation, lookup or reading falls
                // into the empty catch and leaves the remaining fields untouched.
                Shell32.ShellClass sh = new Shell32.ShellClass();
                Shell32.Folder dir = sh.NameSpace(Path.GetDirectoryName(pFile));
                // ParseName takes the bare file name relative to the folder opened above, so both
                // Path calls must split the same path.
                Shell32.FolderItem item = dir.ParseName(Path.GetFileName(pFile));
                // Indices with no matching case fall through the switch without reading anything.
                for (int i = 0; i < 30; i++)
                {
                    switch (i)
                    {
                        // The continue only ends this pass of the loop, which has the same effect
                        // as an index with no case.
                        case 13:   //跳过
                            {
                                continue;
                            }
                        case 2:   //文件类型
                            {
                                mFileType = dir.GetDetailsOf(item, i);
                                break;
                            }
                        case 9:   //作者
                            {
                                mFileAuthor = dir.GetDetailsOf(item, i);
                                break;
                            }
                        case 10:   //标题
                            {
                                mFileTitle = dir.GetDetailsOf(item, i);
                                break;
                            }
                        case 11:   //主题
                            {
                                mFileSubject = dir.GetDetailsOf(item, i);
                                break;
                            }
                        case 12:  //类别
                            {
                                mFileCategory = dir.GetDetailsOf(item, i);
                                break;
                            }
                        case 14:  //备注
                            {
                                mFileComment = dir.GetDetailsOf(item, i);
                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 文件的常规属性信息
    /// </summary>
    public class FileGeneralInfo
    {
        /// <summary>
        /// Copied from a single FileInfo read, so all values describe the file as it was when the
        /// object was built.
        /// </summary>
        private DateTime mCreationTime;//创建时间
        private DateTime mCreationTimeUtc;//UTC格式的创建时间
        private string mDirectoryName;//所在的文件夹路径
        private string mExtension;//文件扩展名
        private string mFullName;//文件完整路径

        /// <summary>
        /// The explicit false matches the default, so a missing file reads as not read-only.
        /// </summary>
        private bool mIsReadOnly = false;//是否为只读
        private DateTime mLastAccessTime;//最后访问时间
        private DateTime mLastAccessTimeUtc;//UTC格式的最后访问时间
        private DateTime mLastWriteTime;//上次修改时间
        private DateTime mLastWriteTimeUtc;//UTC格式的上次修改时间
        private long mLength;//文件大小
        private string mName;//文件名(包含扩展名)

        #region 文件的常规属性
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return mCreationTime;
            }
        }

        public DateTime CreationTimeUtc
        {
            get
            {
                return mCreationTimeUtc;
            }
        }

        /// <summary>
        /// 文件的路径
        /// </summary>
        public string DirectoryName
        {
            get
            {
                return mDirectoryName;
            }
        }

        public string Extension
        {
            get
            {
                return mExtension;
            }
        }

        public string FullName
        {
            get
            {
                return mFullName;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
        }

        public DateTime LastAccessTime
        {
            get
            {
                return mLastAccessTime;
            }
        }

        public DateTime LastAccessTimeUtc
        {
            get
            {
                return mLastAccessTimeUtc;
            }
        }

        public DateTime LastWriteTime
        {
            get
            {
                return mLastWriteTime;
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                return mLastWriteTimeUtc;
            }
        }
        #endregion

        #region 

        /// <summary>
        /// On a missing path it returns early, leaving the DateTime fields at DateTime.MinValue and
        /// the strings null.
        /// </summary>
        public FileGeneralInfo(string pFile)
        {
            if (!File.Exists(pFile)) return;
            // FileInfo loads the attributes on first property access and caches them, so the
            // values copied below come from one refresh.
            FileInfo info = new FileInfo(pFile);
            mCreationTime = info.CreationTime;
            mCreationTimeUtc = info.CreationTimeUtc;
            mDirectoryName = info.DirectoryName;
            mExtension = info.Extension;
            mFullName = info.FullName;
            mIsReadOnly = info.IsReadOnly;
            mLastAccessTime = info.LastAccessTime;
            mLastAccessTimeUtc = info.LastAccessTimeUtc;
            mLastWriteTime = info.LastWriteTime;
            mLastWriteTimeUtc = info.LastWriteTimeUtc;
            mLength = info.Length;
            mName = info.Name;
        }

        #endregion
    }

    #endregion

    #region Http访问

    /// <summary>
    /// Http服务访问类
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// 代理人
        /// </summary>
        public string UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// 标识信息
        /// </summary>
        public string ContentType = "application/x-www-form-urlencoded;charset=utf-8";

        /// <summary>
        /// 访问基目录
        /// </summary>
        public string BaseURL = "";

        /// <summary>
        /// 请求指向路径
        /// </summary>
        public string Referer = "";

        /// <summary>
        /// 服务器访问编码类型
        /// </summary>
        public string RequestEncoding = "utf-8";

        /// <summary>
        /// 服务器响应编码类型
        /// </summary>
        public string ResponseEncoding = "utf-8";

        /// <summary>
        /// 超时时间
        /// </summary>
        public int Timeout = 10000;

        /// <summary>
        /// Post方法访问Http
        /// </summary>
        /// <param name="pData">请求数据</param>
        /// <param name="pUrl">请求地址</param>
        /// <param name="pSessionID">会话ID</param>
        /// <param name="pCookie">Cookie验证</param>
        /// <param name="pResponseHttp">返回的数据</param>
        /// <returns></returns>
        public bool PostData(string pData, string pUrl, string pSessionID, string pCookie, ref string pResponseHttp)
        {
            // Any failure lands in the catch and returns false with pResponseHttp unchanged. This
            // covers an unknown encoding name, an unparsable URL, a timeout, or an error status
            // that GetResponse raises as WebException.
            try
            {
                // Encoding.GetEncoding throws on an unknown name, so RequestEncoding must be a
                // valid encoding name.
                Encoding encoding = Encoding.GetEncoding(RequestEncoding);
                // ContentLength is measured in encoded bytes, not characters; for example, two
                // Chinese characters in utf-8 are 6 bytes.
                byte[] bytes = encoding.GetBytes(pData);

                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(pUrl);

                wReq.Timeout = Timeout;
                wReq.UserAgent = UserAgent;
                wReq.Referer = Referer;
                wReq.ContentType = ContentType;
                wReq.Method = "POST";
                // Cookies are attached under BaseURL, not pUrl, so BaseURL must be an absolute URI
                // whenever pCookie is given. An empty BaseURL makes new Uri throw, and the call
                // returns false.
                if (!String.IsNullOrEmpty(pCookie))
                {
                    wReq.CookieContainer = new CookieContainer();
                    // SetCookies parses pCookie as a Set-Cookie style string, with multiple
                    // cookies separated by commas.
                    wReq.CookieContainer.SetCookies(new Uri(BaseURL), pCookie);
                }

                if (!String.IsNullOrEmpty(pSessionID))
                {
                    //会话管理封装在HttpRequest和HttpResponse之外自己实现
                    wReq.Headers.Set("Set-Cookie", pSessionID);
                }

                // ContentLength must be set before GetRequestStream and must equal the number of
                // bytes written, or the request fails.
                wReq.ContentLength = bytes.Length;
                Stream s = wReq.GetRequestStream();
                s.Write(bytes, 0, bytes.Length);
                // Closing the request stream ends the body, and the response can only be fetched
                // after that.
                s.Close();

                using (Stream responseStream = wReq.GetResponse().GetResponseStream())
                {
                    StreamReader sr = new StreamReader(responseStream, Encoding.GetEncoding(ResponseEncoding));

                    // Reads the whole body into memory, decoded with ResponseEncoding regardless
                    // of any charset the server declares.
                    pResponseHttp = sr.ReadToEnd();

                    sr.Close();
                    responseStream.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                // The exception detail is dropped, so callers learn only that the call failed.
                return false;
            }
        }

        /// <summary>
        /// Post方法访问Http，返回响应文本，失败时为空串
        /// </summary>
        public string PostData(string pData, string pUrl, string pSessionID, string pCookie)
        {
            // Starts from an empty string because a failed call leaves the ref argument untouched.
            // An empty successful body also yields an empty string, so the two cases cannot be
            // told apart here.
            string response = "";
            PostData(pData, pUrl, pSessionID, pCookie, ref response);
            return response;
        }

        /// <summary>
        /// Get方式访问Http服务
        /// </summary>
        /// <param name="pUrl">请求地址</param>
        /// <param name="pSessionID">会话ID</param>
        /// <param name="pCookie">Cookie验证</param>
        /// <param name="pResponseHttp">返回的数据</param>
        /// <returns></returns>
        public bool GetData(string pUrl, string pSessionID, string pCookie, ref string pResponseHttp)
        {
            // Follows the same flow as PostData but sends no body: there is no ContentType and no
            // request stream, so the response is requested directly.
            try
            {
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(pUrl);
                wReq.Timeout = Timeout;
                wReq.UserAgent = UserAgent;
                wReq.Referer = Referer;
                wReq.Method = "GET";

                // The same BaseURL rule as in PostData applies: an absolute BaseURL is required
                // whenever a cookie string is passed.
                if (!String.IsNullOrEmpty(pCookie))
                {
                    wReq.CookieContainer = new CookieContainer();
                    wReq.CookieContainer.SetCookies(new Uri(BaseURL), pCookie);
                }

                if (!String.IsNullOrEmpty(pSessionID))
                {
                    //会话管理封装在HttpRequest和HttpResponse之外自己实现
                    wReq.Headers.Set("Set-Cookie", pSessionID);
                }

                // GetResponse sends the request. A timeout or error status throws here, and the
                // method returns false.
                using (Stream responseStream = wReq.GetResponse().GetResponseStream())
                {
                    StreamReader sr = new StreamReader(responseStream, Encoding.GetEncoding(ResponseEncoding));

                    pResponseHttp = sr.ReadToEnd();

                    sr.Close();
                    responseStream.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

    /// <summary>
    /// 统一业务异常处理类
    /// </summary>
    public class BussException : System.ApplicationException
    {
        /// <summary>
        /// Passes the message to ApplicationException and stores nothing else.
        /// </summary>
        public BussException(string message)
            : base(message)
        {
        }
    }

    #endregion

    #region 安全

    /// <summary>
    /// 使用DES加密,解密数据
    /// </summary>
    public static class Des
    {
        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="pEncryptString">需要加密的字符串</param>
        /// <param name="pEncryptKey">加密用的密钥，8位</param>
        /// <returns>返回加密成功后的字符串</returns>
        public static string DESEncrypt(string pEncryptString, string pEncryptKey)
        {
            string vStrResult = "";
            try
            {
                // On .NET Framework, Encoding.Default is the machine's ANSI code page, so
                // DESDecrypt must run under the same code page to recover the original text.
                byte[] vStrByte = Encoding.Default.GetBytes(pEncryptString);//转换成字节数组

                // An empty input string becomes zero bytes, which the byte overload rejects with
                // an exception.
                byte[] vByteResult = DESEncrypt(vStrByte, pEncryptKey);

                // PKCS7 padding rounds the ciphertext up to a multiple of 8 bytes. For example, 5
                // bytes become 8 bytes and 12 Base64 characters, while 8 bytes become 16 bytes and
                // 24 characters.
                vStrResult = Convert.ToBase64String(vByteResult);//将加密后的字节数组转换成字符串
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return vStrResult;
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="pEncryptByte">需要加密的字符串</param>
        /// <param name="pEncryptKey">加密用的密钥，8位</param>
        /// <returns>返回加密成功后的数组</returns>
        public static byte[] DESEncrypt(byte[] pEncryptByte, string pEncryptKey)
        {
            // A null array throws NullReferenceException here, before any of the checks with
            // messages run.
            if (pEncryptByte.Length == 0)
            {
                throw new Exception("密文不得为空");
            }
            if (string.IsNullOrEmpty(pEncryptKey))
            {
                throw new Exception("密钥不得为空");
            }
            // The check counts characters, but DES takes the 8 bytes that Encoding.Default
            // produces below. The key therefore needs 8 characters that each encode to one byte,
            // or CreateEncryptor throws.
            if (pEncryptKey.Length != 8)
            {
                throw new Exception("密钥必须为8位");
            }
            // The IV is fixed, so the same key and plaintext always give the same ciphertext, and
            // DESDecrypt must use this same IV.
            byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // The provider defaults to CBC mode with PKCS7 padding, and the decrypt side relies on
            // the same defaults.
            DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
            try
            {
                MemoryStream ms = new MemoryStream();

                CryptoStream cs = new CryptoStream(ms, dsp.CreateEncryptor(Encoding.Default.GetBytes(pEncryptKey), iv),
                    CryptoStreamMode.Write);

                cs.Write(pEncryptByte, 0, pEncryptByte.Length);

                // FlushFinalBlock pads and writes the last block; without it, ms would lack the
                // final 8-byte block.
                cs.FlushFinalBlock();

                // The bytes are read before cs is closed, because closing a CryptoStream also
                // closes the stream it wraps.
                byte[] result = ms.ToArray();
                ms.Close();
                ms.Dispose();

                cs.Close();
                cs.Dispose();

                return result;
            }
            catch (IOException ex)
            {
                throw ex;
            }
            catch (CryptographicException ex)
            {
                throw ex;
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clear runs whether or not encryption succeeded and releases the provider's key
                // material.
                dsp.Clear();
            }
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="pDecryptString">需要解密的字符串</param>
        /// <param name="pDecryptKey">解密用的密钥</param>
        /// <returns>返回解密成功后的字符串</returns>
        public static string DESDecrypt(string pDecryptString, string pDecryptKey)
        {
            string vStrResult = "";
            try
            {
                // Text that is not valid Base64 throws FormatException, and the catch rethrows it.
                byte[] vStrByte = Convert.FromBase64String(pDecryptString);

                byte[] vByteResult = DESDecrypt(vStrByte, pDecryptKey);

                // The text round-trips only if this matches the Encoding.Default used by
                // DESEncrypt.
                vStrResult = Encoding.Default.GetString(vByteResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return vStrResult;
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="pDecryptByte">需要解密的字符串</param>
        /// <param name="pDecryptKey">解密用的密钥</param>
        /// <returns>返回解密成功后的数组</returns>
        public static byte[] DESDecrypt(byte[] pDecryptByte, string pDecryptKey)
        {
            if (pDecryptByte.Length == 0)
            {
                throw new Exception("密文不得为空");
            }
            if (string.IsNullOrEmpty(pDecryptKey))
            {
                throw new Exception("密钥不得为空");
            }
            // The same rule as on the encrypt side applies: the key must encode to exactly 8 bytes
            // under Encoding.Default.
            if (pDecryptKey.Length != 8)
            {
                throw new Exception("密钥必须为8位");
            }
            // Must equal the IV used by DESEncrypt, or the first 8 bytes decrypt wrongly.
            byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
            try
            {
                MemoryStream ms = new MemoryStream();

                CryptoStream cs = new CryptoStream(ms, dsp.CreateDecryptor(Encoding.Default.GetBytes(pDecryptKey), iv),
                    CryptoStreamMode.Write);

                cs.Write(pDecryptByte, 0, pDecryptByte.Length);

                // A wrong key, or input whose length is not a multiple of 8, usually throws
                // CryptographicException here during padding removal.
                cs.FlushFinalBlock();

                byte[] result = ms.ToArray();
                ms.Close();
                ms.Dispose();

                cs.Close();
                cs.Dispose();

                return result;
            }
            catch (IOException ex)
            {
                throw ex;
            }
            catch (CryptographicException ex)
            {
                throw ex;
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so the key material is released either way.
                dsp.Clear();
            }
        }
    }

    /// <summary>
    /// 对数据进行加密,生成不可逆的数据。
    /// </summary>
    public static class Md5
    {
        /// <summary>
        /// 对一个字节数组生成32位的MD5码
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
        public static string GetKey(byte[] pData)
        {
            // A new hasher per call keeps the calls independent of one another.
            MD5 md5 = new MD5CryptoServiceProvider();
            md5.Initialize();
            byte[] res = md5.ComputeHash(pData);
            // MD5 produces 16 bytes, which become 32 hex characters.
            return ByteArrayToHexadecimalString(res);
        }

        /// <summary>
        /// 对一个字符串生成32位的Md5码，使用指定的编码形式
        /// </summary>
        /// <param name="pString"></param>
        /// <returns></returns>
        public static string GetKey(string pString, Encoding pEncoding)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            md5.Initialize();
            // The same text hashed under different encodings gives different results, so both
            // sides of a comparison must use the same pEncoding.
            byte[] data = pEncoding.GetBytes(pString);
            byte[] res = md5.ComputeHash(data);
            return ByteArrayToHexadecimalString(res);
        }

        /// <summary>
        /// 对一个本地文件生成Md5码
        /// </summary>
        /// <param name="pFilePath"></param>
        /// <returns></returns>
        public static string GetKey(string pFilePath)
        {
            // FileMode.Open throws if the file is missing. ComputeHash reads the stream to its end
            // in chunks rather than loading the file whole.
            FileStream file = new FileStream(pFilePath, FileMode.Open, FileAccess.Read);
            MD5 md5 = new MD5CryptoServiceProvider();
            md5.Initialize();
            byte[] res = md5.ComputeHash(file);
            file.Close();
            return ByteArrayToHexadecimalString(res);
        }

        /// <summary>
        /// 字节数组专为字符串
        /// </summary>
        /// <param name="pByte"></param>
        /// <returns></returns>
        private static string ByteArrayToHexadecimalString(byte[] pByte)
        {
            // Appends two characters per byte, high nibble first; for example, 0xA7 gives 'a' then
            // '7'.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < pByte.Length; i++)
            {
                // Masking with 0xF0 and shifting right by 4 isolates the high nibble, a value from
                // 0 to 15.
                builder.Append(NibbleToHex((pByte[i] & 0xF0) >> 4));
                builder.Append(NibbleToHex(pByte[i] & 0x0F));
            }
            return builder.ToString();
        }

        private static char NibbleToHex(int pIndex)
        {
            // Values 0 to 9 map to '0' through '9', and 10 to 15 map to lowercase 'a' through 'f';
            // for example, 11 gives 'a' + 1, which is 'b'.
            if (pIndex < 10)
            {
                return (char)('0' + pIndex);
            }
            return (char)('a' + (pIndex - 10));
        }
    }
    #endregion
 }
