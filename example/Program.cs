/*
 * Runs the client from the command line: it logs in with the first two arguments, checks the
 * login, and calls SoftInstall.checkMachineCode with this assembly's version. Each further
 * argument is converted as a file, and its result and document summary are printed. The session is
 * then logged out.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using Controls;
using Controls.Implement;
using Utils;
using ValueObject;

namespace Example
{
    /// <summary>
    /// Logs in, registers the installation, converts the files named and logs out.
    /// Usage: Example.exe NAME PASSWORD [FILE ...]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            new SettingParam(Config.WorkRoot);
            LoginControl login = new LoginControl();
            // args[0] and args[1] are required; with fewer than two arguments, an
            // IndexOutOfRangeException is thrown before any login.
            User user = login.Login(new User { Name = args[0], Password = args[1], RemrmberPwd = true });
            Console.WriteLine("Login: " + user.LoginStatus + ", " + user.message);
            Console.WriteLine("Login still good: " + login.CheckLogin().LoginStatus);
            new SoftInstall().checkMachineCode(Assembly.GetExecutingAssembly().GetName().Version.ToString());

            ConvertSourceFile convert = new ConvertSourceFile();
            // With exactly two arguments no file is converted, but the login, the check and the
            // logout still run.
            foreach (string path in args.Skip(2))
            {
                SourceFile file = new SourceFile(new FileInfo(path));
                convert.Do(file);
                Console.WriteLine(path + ": ReturnValue " + file.ReturnValue + ", output " + file.OutPut);
                FileAbstractInfo summary = new MyFileInfo(path).AbstractInfo;
                Console.WriteLine("  " + summary.FileType + ", title: " + summary.FileTitle + ", author: " + summary.FileAuthor);
            }

            user = login.Logout(user);
            Console.WriteLine("Logout: " + !user.LoginStatus);
        }
    }
}
