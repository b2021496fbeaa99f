/*
 * Serializable holder for a user's account and session data: id, login name, real name, password,
 * token, remember-password flag and login state. It only stores values, with no validation or
 * conversion, and the password is kept as a plain string. The public message field sits beside the
 * property-backed data.
 */
using System;

namespace ValueObject
{
    [Serializable]
    public class User
    {
        public string message;
        private string id;
        private string name;
        private string realName;
        private string password;
        private string token;
        /// <summary>
        /// Backs RemrmberPwd; like loginStatus it stays false until set.
        /// </summary>
        private bool remrmberPwd;
        private bool loginStatus;       
        public User()
        {
        }
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string RealName
        {
            get { return realName; }
            set { realName = value; }
        }
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        public string Token
        {
            get { return token; }
            set { token = value; }
        }
        public bool RemrmberPwd
        {
            get { return remrmberPwd; }
            set { remrmberPwd = value; }
        }
        public bool LoginStatus
        {
            get { return loginStatus; }
            set { loginStatus = value; }
        }
    }
}
