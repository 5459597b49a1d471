// Stand-in for SimpleDiskUtils: the real free space, in MB, of the drive that holds the game's data folder.
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		public static int CheckAvailableSpace (bool isExternalStorage = true)
		{
			DriveInfo d = new DriveInfo (Path.GetFullPath (Application.persistentDataPath));
			return (int)(d.AvailableFreeSpace / (1024 * 1024));
		}
	}
}
