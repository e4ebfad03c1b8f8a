/*
 * Appends lines to one log file per day under a given directory. One static writer, shared by all
 * calls and guarded by a lock, stays open between calls; MyStreamWriter keeps its path so each
 * call can check whether the open file still matches the needed name and reopen it if not. A
 * failed open drops the entry and leaves no writer, so the next call tries again; failed writes
 * are ignored.
 */
using System;
using System.IO;

namespace WelsaLia.Utils
{
    public class MyStreamWriter : System.IO.StreamWriter
    {
        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public MyStreamWriter(String path, bool append)
            : base(path, append)
        {
            fileName = path;
        }
    }
    public class LogFileWriter
    {
        private static MyStreamWriter myWriter = null;
        private static object sync = new object();
        /// <summary>
        /// Write log by day
        /// </summary>
        /// <param name="pathName">Log file directory</param>
        /// <param name="logText">Log text</param>
        public static void Write(string pathName, string logText)
        {
            DateTime dt = DateTime.Now;
            dt = dt.Date;
            // The name depends only on the local date, so the first call after midnight moves to a
            // new file.
            string fileName = dt.ToString("yyyy-MM-dd") + ".log";

            // This runs outside the lock, so concurrent calls may both get here; CreateDirectory
            // does nothing if the directory already exists.
            if (!System.IO.Directory.Exists(pathName))
            {
                System.IO.Directory.CreateDirectory(pathName);
            }
            string FilePathName = System.IO.Path.Combine(pathName, fileName);
            lock (sync)
            {
                if (myWriter == null)
                {
                    try
                    {
                        // Append mode keeps entries written earlier to the same file.
                        myWriter = new MyStreamWriter(FilePathName, true);
                    }
                    catch
                    {
                        myWriter = null;
                        return;
                    }
                    // The thread already holds this lock, and C# locks are reentrant, so this
                    // nested lock does not block.
                    lock (sync)
                    {
                        try
                        {
                            myWriter.WriteLine(logText);
                            myWriter.Flush();
                        }
                        catch { }
                    }
                }
                else
                {
                    // An exact string comparison, so a new day or a different pathName both lead
                    // to the reopen branch.
                    if (myWriter.FileName == FilePathName)
                    {
                        lock (sync)
                        {
                            try
                            {
                                myWriter.WriteLine(logText);
                                myWriter.Flush();
                            }
                            catch { }
                        }
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The old file is closed before the new one opens; if opening fails,
                            // the writer becomes null and this entry is lost.
                            myWriter.Close();
                            myWriter.Dispose();
                            myWriter = new MyStreamWriter(FilePathName, true);
                        }
                        catch
                        {
                            myWriter = null;
                            return;
                        }
                        lock (sync)
                        {
                            try
                            {
                                myWriter.WriteLine(logText);
                                myWriter.Flush();
                            }
                            catch { }
                        }
                    }
                }
            }
        }

    }
}
