/*
 * Creates each missing directory on a backslash-separated file path. It returns early if the file
 * already exists or the path contains no backslash.
 */
using System;
using UnityEngine;
using System.IO;

namespace Jalsarix
{
    public class Utils
    {
        static public void CreateDir(string filefullpath)
        {
            if (File.Exists(filefullpath))
            {
                return;
            }
            else
            {
                // Only backslash counts as a separator, so a path that uses forward slashes only
                // returns here without creating anything.
                int separatorIndex = filefullpath.LastIndexOf('\\');
                if (separatorIndex < 0)
                {
                    return;
                }
                string filePath = filefullpath.Substring(0, separatorIndex);
                string[] strr = filePath.Split('\\');
                if (strr.Length > 1)
                {
                    // For "C:\a\b\f.txt", the parts are C:, a and b, so C:\a and then C:\a\b are
                    // created. The first segment is never created itself, and a path with a single
                    // folder segment creates nothing.
                    string temp_path = strr[0];
                    for (int k = 1; k < strr.Length; k++)
                    {
                        temp_path = temp_path + "\\" + strr[k];
                        if (!Directory.Exists(temp_path))
                        {
                            Directory.CreateDirectory(temp_path);
                        }
                    }
                }

            }



        }
    }
}
