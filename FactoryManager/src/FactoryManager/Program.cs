/*
 * Entry point that runs either the factory window or a console-only transfer, depending on the
 * command-line options. Options are read through the Arguments indexer into static fields. With
 * neither set nor get, the window opens with the com value. Otherwise FactoryProcedure steps run
 * in a fixed order. The order is init, then either read from the target and save to a file (get)
 * or read a file, send it to the target and flash it (set), and finally close. The process exit
 * code is 0 when every step returned OK and -1 otherwise.
 */
using System;
using System.Runtime.InteropServices;

using System.IO;

using System.Windows.Forms;
using Dalderio.Tools.FactoryManager;

using Dalderio.Common;

using Dalderio.Libraries.DBFactory;

using Dalderio.Drivers.Common;

namespace FactoryManager
{
    static class Program
    {
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);
        private const int ATTACH_PARENT_PROCESS = -1;

        /// <summary>
        /// Filled in Main from the command line; each stays null when its option is absent, and
        /// ComToUse is passed on unchanged even if null.
        /// </summary>
        static String ComToUse;
        static String RootPath;
        static String Filename;
        static String IoAction;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThreadAttribute]
        static int Main(string[] args)
        {
            // Starts as OK so that a window run, which never changes it, ends with exit code 0.
            DialogResult Result = DialogResult.OK;

            // Without this a console launch would print nothing, since a Windows Forms process has
            // no console of its own; the result of the call is ignored, so a start from the shell
            // still runs with output discarded, and so does a start where the call itself fails
            // (no kernel32.dll under Mono).
            try { AttachConsole(ATTACH_PARENT_PROCESS); } catch { }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Arguments Arg = new Arguments(args);

            // Custom Variables
            if (Arg["com"] != null)
            {
                ComToUse = Arg["com"];
            }
            if (Arg["dir"] != null)
            {
                RootPath = Arg["dir"];
            }
            // set is checked first, so when both set and get are given only set is acted on and
            // the get value is ignored.
            if (Arg["set"] != null)
            {
                IoAction = "set";
                Filename = Arg["set"];
            }
            else if (Arg["get"] != null)
            {
                IoAction = "get";
                Filename = Arg["get"];
            }
            // With no dir option RootPath becomes empty, so Path.Combine leaves Filename as given;
            // a dir of C:\data and a get of out.bin give C:\data\out.bin.
            if (RootPath == null)
            {
                RootPath = "";
            }
            if (Filename != null)
            {
                Filename = Path.Combine(RootPath, Filename);
            }


            if (IoAction == null)
            {
                Application.Run(new FormFactoryMain(ComToUse));
            }
            else
            {
                Console.WriteLine("WELCOME TO Dalderio Factory Manager !!!");

                // Each later step runs only when the one before returned OK, so Result holds the
                // first non-OK value and decides the exit code.
                if ((Result = FactoryProcedure.Execute_ApplicationInit(ComToUse)) == DialogResult.OK)
                {
                    switch (IoAction)
                    {
                        case "get":
                            DBFactory DB_File = null;
                            Result = FactoryProcedure.Execute_TargetReadFactoryData(out DB_File);
                            if (Result == DialogResult.OK)
                            {
                                Result = FactoryProcedure.Execute_FileSaveFactoryData(Filename, DB_File);
                            }
                            break;
                        case "set":
                            DBFactory DB_Target = null;
                            Result = FactoryProcedure.Execute_FileReadFactoryData(Filename, out DB_Target);
                            if (Result == DialogResult.OK)
                            {
                                Result = FactoryProcedure.Execute_TargetSendFactoryData(DB_Target);
                                if (Result == DialogResult.OK)
                                {
                                    Result = FactoryProcedure.Execute_TargetFlashFactoryData();
                                }
                            }
                            break;

                    }
                }
                // Always Close The Target
                FactoryProcedure.Execute_ApplicationClose();

            }

            // Any DialogResult other than OK, such as Cancel from a failing step, falls through to
            // the -1 exit.
            if (Result == DialogResult.OK)
            {
                Console.WriteLine(" NO ERRORS");
                return 0;
            }

            Console.WriteLine(" ABORTED");
            return -1;
        }


        //Parse Command Line Parameters
        static string GetParameter(string[] args, String StartWith) 
        { 
            // Returns the first argument that starts with the prefix, with the prefix text
            // removed, for example "-com:COM3" with "-com:" gives "COM3"; it returns null when no
            // argument matches.
            foreach (string s in args) 
            { 
                if (s.StartsWith(StartWith)) 
                { 
                    return s.Replace(StartWith, ""); 
                } 
            } 
            return null; 
        } 
        

    }
}
