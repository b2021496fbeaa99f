/*
 * Holds the web service endpoints as static strings, each built by appending a path to Host.
 * Static initializers run in textual order, so Host is assigned before the lines that use it.
 */
namespace ValueObject
{
    public class WebServiceProxy
    {
        public WebServiceProxy()
        {
        }
        /// <summary>
        /// The derived URLs are computed once when the type initializes; assigning Host later does
        /// not change them.
        /// </summary>
        public static string Host = "http://www.lessons.example/";
        public static string Om = "http://www.conference.example/";
        public static string LoginUrl = Host + "proact/Login";
        public static string LogoutUrl = Host + "proact/LogOut";
        public static string ForgetPassworURL = Host + "user/forgot_password";
        /// <summary>
        /// Sign-up points to the site root itself, with no path appended.
        /// </summary>
        public static string SingUpURL = Host;
        public static string MyHomePageURL = Host + "proact/myHomePage";
        public static string TokenCheck = Host + "proact/TokenCheck";
        public static string WebUrl = Host + "proact/getDocsList";
        public static string DeleteUrl = Host + "proact/deleteDoc";
        public static string UploadDocsUrl = Host + "proact/uploadDocs";
        public static string UploadZipUrl = Host + "proact/uploadDocsZip";
        public static string ConvertFilesUrl = Host + "proact/generateCoursewareByDoc";
        public static string uploadImk = Host + "proact/uploadImk";
        public static string downDocsZip = Host + "proact/downDocsZip";
        public static string checkNewVersion = Host + "proact/checknewversion";
        public static string getCoursewareUrl = Host + "proact/getCoursewareList";
        public static string installUrl = Host + "robot/collect/install";
    }
}
