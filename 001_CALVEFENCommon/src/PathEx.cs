/*
 * Builds paths in one normalized form: absolute, resolved against the current directory, with
 * forward slashes. JoinPath combines its parts and then normalizes, and ReplaceFileName builds on
 * JoinPath, so their non-empty results all come from FormalizePath.
 */
using System;
using System.IO;

namespace CALVEFEN.Common
{
	public static class PathEx
	{
		/// <summary>
		/// 格式化路径为标准路径
		/// </summary>
		/// <param name="path">路径</param>
		/// <returns>标准化路径</returns>
		/// <remarks>使用绝对路径，并替换反斜杠为斜杠</remarks>
		public static string FormalizePath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;
			return Path.GetFullPath(path).Replace('\\', '/');
		}

		/// <summary>
		/// 连接路径段落为一个标准化路径
		/// </summary>
		/// <param name="parts">路径段落</param>
		/// <returns>路径</returns>
		public static string JoinPath(params string[] parts)
		{
			if (parts.Length > 0)
			{
				string path = parts[0];
				for (int i = 1; i < parts.Length; i++)
				{
					// Path.Combine drops everything before a rooted part, so a later absolute part
					// replaces the parts joined so far.
					path = Path.Combine(path, parts[i]);
				}
				return FormalizePath(path);
			}
			return string.Empty;
		}

		/// <summary>
		/// 使用新的名称替换文件名
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="newName">新名称</param>
		/// <returns>替换后的路径</returns>
		public static string ReplaceFileName(string path, string newName)
		{
			string dir = Path.GetDirectoryName(path);
			string ext = Path.GetExtension(path);
			// Keeps the directory and extension, so "a/c.txt" with "d" becomes the full path of
			// a/d.txt.
			return JoinPath(dir, newName + ext);
		}
	}
}
