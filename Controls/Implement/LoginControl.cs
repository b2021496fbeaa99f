/*
 * Keeps the desktop login state in the Config.configXml file, holding the user name, password,
 * remember flag and token. The file is loaded once into xDoc and written back after each change.
 * Login, token checks and logout are posted to WebServiceProxy URLs through HttpService. A reply
 * whose XML has no /root/errcode node counts as success, and /root/explain carries the error text.
 */
using System;
using Common;
using ValueObject;
using Utils;
using System.Xml;
using System.Web.Security;
using System.Diagnostics;

namespace Controls.Implement
{
    public class LoginControl 
    {

        /// <summary>
        /// Loaded once in the constructor, so edits made to the file by anything else later are not
        /// seen, and each Save overwrites the file with this copy.
        /// </summary>
        private XmlDocument xDoc;
        //关联配置文件

        public LoginControl()
        {
            xDoc = new XmlDocument();
            xDoc.Load(Config.configXml);
        }   

        ///<summary>
        ///初始化登陆信息
        ///</summary>
        public User GetLocalData()
        {
            // Uses only the stored values and makes no server call. A non-empty stored token alone
            // marks the user as logged in.
            User user = new User();
            user.Name = xDoc.SelectSingleNode("//userName").InnerText;
            user.Password = xDoc.SelectSingleNode("//password").InnerText;
            // Convert.ToBoolean accepts only "true" or "false" in any letter case, which matches
            // what Login writes through bool.ToString.
            user.RemrmberPwd = Convert.ToBoolean(xDoc.SelectSingleNode("//rememberPassword").InnerText);
            user.Token = xDoc.SelectSingleNode("//token").InnerText;
            if (user.Token == "")
            {
                user.LoginStatus = false;
            }
            else
            {
                user.LoginStatus = true;
            }
            return user;
        }


        ///<summary>
        ///检查登陆状态
        ///</summary>
        public User CheckLogin()
        {
            User user = new User();
            user.Name = xDoc.SelectSingleNode("//userName").InnerText;
            user.Password = xDoc.SelectSingleNode("//password").InnerText;
            user.RemrmberPwd = Convert.ToBoolean(xDoc.SelectSingleNode("//rememberPassword").InnerText);
            user.Token = xDoc.SelectSingleNode("//token").InnerText;
            // The stored token is checked against the server; an empty token fails without a
            // request.
            if (user.Token != ""&&user.Token != null)
            {
                HttpService http = new HttpService();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(http.PostData("token=" + user.Token, WebServiceProxy.TokenCheck, "", ""));
                XmlNode xmlErrcode = doc.SelectSingleNode("/root/errcode");
                if (xmlErrcode == null)
                {
                    user.LoginStatus = true;
                }
                else
                {
                    user.message = doc.SelectSingleNode("/root/explain").InnerText;
                    user.LoginStatus = false;
                }
            }
            else
            {
                user.LoginStatus = false;
            }
            return user;
        }


        /// <summary>
        /// 登陆服务器
        /// </summary>
        /// <param name="user"></param>
        public User Login(User user)
        {
            XmlNode username = xDoc.SelectSingleNode("//userName");
            // Name and password are stored only when remembering is on; otherwise they are blanked
            // in the file.
            username.InnerText = user.RemrmberPwd ? user.Name : "";
            XmlNode userpassword = xDoc.SelectSingleNode("//password");
            userpassword.InnerText = user.RemrmberPwd ? user.Password : "";
            XmlNode rememberpassword = xDoc.SelectSingleNode("//rememberPassword");
            rememberpassword.InnerXml = user.RemrmberPwd.ToString();
            // Saved before the request, so the remember choice is kept even if the login then
            // fails.
            xDoc.Save(Config.configXml);
            HttpService http = new HttpService();
            // The name is URL-escaped and the password is sent as its MD5 hash in hex, never in
            // plain text.
            user.message = http.PostData("name=" + Uri.EscapeDataString(user.Name) + "&pass=" + FormsAuthentication.HashPasswordForStoringInConfigFile(user.Password, "MD5"), WebServiceProxy.LoginUrl, "", "");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(user.message);
            XmlNode xmlErrcode = doc.SelectSingleNode("/root/errcode");
            //如果没有返回错误代码则登录成功
            if (xmlErrcode == null)
            {
                user.Id = doc.SelectSingleNode("/root/uid").InnerText;
                user.RealName = doc.SelectSingleNode("/root/realname").InnerText;
                // The token is written back to the file, so GetLocalData and CheckLogin will find
                // it.
                user.Token = doc.SelectSingleNode("/root/token").InnerText;
                user.LoginStatus = true;

                XmlNode token= xDoc.SelectSingleNode("//token");
                token.InnerXml = user.Token;
                xDoc.Save(Config.configXml);
            }
            else
            {
                user.message = doc.SelectSingleNode("/root/explain").InnerText;
                // Name and token are cleared on the returned object only; the file keeps whatever
                // was saved above.
                user.Name = "";
                user.Token = "";
                user.LoginStatus = false;
            }
            return user;
        }


        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="user"></param>
        public User Logout(User user)
        {
             HttpService http = new HttpService();
             // The server reply is kept in message, but the local token is cleared whatever it
             // says.
             user.message = http.PostData("token=" + user.Token, WebServiceProxy.LogoutUrl, "", "");
             user.Token = "";
             user.LoginStatus = false;

             XmlNode token = xDoc.SelectSingleNode("//token");
             token.InnerXml = "";
             xDoc.Save(Config.configXml);
            return user;
        }
        /// <summary>
        /// 打开注册url
        /// </summary>
        public void LinkToSingUp()
        {
            System.Diagnostics.Process.Start(WebServiceProxy.SingUpURL);
        }
        /// <summary>
        /// 打开忘记密码url
        /// </summary>
        public void LinkToForgetPwd()
        {
            System.Diagnostics.Process.Start(WebServiceProxy.ForgetPassworURL);
        }
    }
}
