/*
 * Patches a built macOS app after the build. It copies every .dylib from the project's plugin
 * folder into the bundle's embedded runtime folder, then adds a dllmap entry for each copied
 * library to the bundled Mono config file. FixBuild stores the build folder and the executable
 * name in static fields. The two steps must run in that order, because FixConfigFile reads the
 * list that CopyLibraryFiles fills.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class GoGMacFix
{
	private const string pluginFolder = "/Plugins/GoG/MacUniversal/";
	private const string destinationFolder = "/Contents/Frameworks/MonoEmbedRuntime/osx";
	private const string libraryExtension = "dylib";
	
	private const string configFilePath = "/Contents/Data/Managed/etc/mono/config";
	private const string fileEnding = "</configuration>";
	/// <summary>
	/// {0} is the library name without its extension. It is used both as the mapped dll name and
	/// inside the target file name.
	/// </summary>
	private const string line = "\t<dllmap dll=\"{0}\" target=\"@executable_path/../Frameworks/MonoEmbedRuntime/osx/{0}.dylib\" os=\"!windows\"/>\n";
	
	private static string buildFolder;
	private static string executableName;
	private static List<string> copiedFiles;

    /// <summary>
    /// This Post Processing script patches the game executeable so it will point to the correct libraries
    /// for integration on GOG. It also copies the correct libraries into the build so GOG can use them.
    /// </summary>
	public static void FixBuild(string buildFolder, string executableName)
	{
        GoGMacFix.buildFolder = buildFolder;
        GoGMacFix.executableName = executableName;
		
        CopyLibraryFiles();
		FixConfigFile();
    }
	
	private static void CopyLibraryFiles()
	{
		string source = Application.dataPath + "/" + pluginFolder;
		string destination = buildFolder + "/" + executableName + ".app/" + destinationFolder;
		
		copiedFiles = new List<string>();
		
		foreach (string fileName in Directory.GetFiles(source, "*." + libraryExtension))
		{
			// Existing files at the destination are overwritten.
			File.Copy(fileName, Path.Combine(destination, Path.GetFileName(fileName)), true);
			
			// The recorded name has no extension, which is the form the dllmap line expects.
			copiedFiles.Add(Path.GetFileNameWithoutExtension(fileName));
		}
	}
	
	private static void FixConfigFile()
	{
		string filePath = buildFolder + "/" + executableName + ".app/" + configFilePath;
		
		string text;
		using (StreamReader file = new StreamReader(filePath))
		{
			text = file.ReadToEnd();
		}

		// Entries are inserted just before the closing configuration tag.
		int insertionStart = text.IndexOf(fileEnding);
		
		foreach (string fileName in copiedFiles)
		{
			string newLine = string.Format(line, fileName);
			
			// If it is already there, we don't want to keep adding
			if (!text.Contains(newLine))
			{
				text = text.Substring(0, insertionStart) + newLine + text.Substring(insertionStart, text.Length - insertionStart);
				
				// Advancing the insertion point keeps the new entries in the order the files were
				// copied.
				insertionStart += newLine.Length;
			}
		}
		
		// The whole file is rewritten with the patched text.
		using (StreamWriter file = new StreamWriter(filePath))
		{
			file.Write(text);
		}
	}
}
