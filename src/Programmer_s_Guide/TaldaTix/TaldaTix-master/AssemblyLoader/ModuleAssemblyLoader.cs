/*
 * Lists full paths of files directly inside one directory, not subdirectories, whose names end in
 * .dll or .exe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaldaTix.Helper.AssemblyLoader
{
   class EnumerateFiles
    {
        public static IEnumerable<string> GetFiles(DirectoryInfo fileInfo)
        {
            //Adding DLL and EXE files
            List<FileInfo> fileInfoList = fileInfo.EnumerateFiles().Where(file => file.Name.EndsWith(".dll") || file.Name.EndsWith(".exe")).ToList();
            
            // List of full file paths
            return fileInfoList.Select(file => file.FullName);
    }
  }
}
