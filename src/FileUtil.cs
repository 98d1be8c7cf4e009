using UnityEngine;
using System.IO;

public static class FileUtil
{
	public static byte[] GetBytesFromFile(string fullFilePath) 
	{
		// this dumps the whole file into a list of bytes
		var fs = File.OpenRead(fullFilePath);
		try
		{
		  byte[] buffer = new byte[fs.Length];
		  // A single Read is assumed to fill the buffer.
		  fs.Read(buffer, 0, (int)fs.Length);
		  // Close runs twice, once here and once in finally; the second call has no effect.
		  fs.Close();
		  return buffer;
		}
		finally
		{
		  fs.Close();
		}
	}
}
