/*
 * Extension methods that copy a file by reading it wholly into memory and writing it out, and move
 * one by copying and then deleting the source.
 */
using System.IO;

namespace Zalvatia.Framework.Droid.DotNetZip
{
	public static class FileHelper
	{
		public static void MoveFile(this string readPath, string writePath)
		{
			readPath.CopyFile(writePath);

			if (File.Exists(readPath)) File.Delete(readPath);
		}

		public static void CopyFile(this string sourcePath, string destinationPath)
		{
			var fileData = File.ReadAllBytes(sourcePath);
			File.WriteAllBytes(destinationPath, fileData);
		}
	}
}
