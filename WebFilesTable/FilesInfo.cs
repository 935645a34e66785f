/*
 * Lists the files directly inside one folder in a new DataTable with their name, size in kilobytes
 * as text, creation time and last access time, and returns their total size in bytes. FilesTable
 * stays null until FilesDataBind runs, and each call replaces both the table and the row count.
 */
using System;
using System.IO;
using System.Data;

namespace WebFilesTable
{
	public class FilesInfo
	{
		/// <summary>
		/// Zero when the folder is missing: FilesDataBind resets it and GetDirectory counts the rows.
		/// </summary>
		private int RowsSum;

		public int RowsCount
		{
			get {return RowsSum;}
		}

		public DataTable FilesTable;

		// 获取指定文件夹中文件的信息
		public long FilesDataBind(string dirPath)  //指定的目录表中绑定信息
		{
			// 创建数据表格
			FilesTable = new DataTable();
			RowsSum = 0;

			// 四个列
            FilesTable.Columns.Add("FileName", typeof(System.String));
            FilesTable.Columns.Add("FileLength", typeof(System.String));
            FilesTable.Columns.Add("AddDate", typeof(System.DateTime));
            FilesTable.Columns.Add("LastTime", typeof(System.DateTime));

			// 如果这个目录不存在，返回0
			if(!Directory.Exists(dirPath))
				return 0;
            // 返回目录中文件的总容量
            return GetDirectory(dirPath);
        }
		
		//文件信息加入表中，返回文件总容量
		private long GetDirectory(string dirPath)  
		{
			long filesSum = 0;
			DirectoryInfo FileDir = new DirectoryInfo(dirPath);

			// 遍历文件 DirectoryInfo.GetFiles
			foreach (FileInfo NextFilePath in FileDir.GetFiles())
			{
				DataRow row = FilesTable.NewRow();

				// 初始化表中的列
				row["FileName"]   = NextFilePath.Name;
				// Bytes are divided by 1024 and rounded to three decimals, so 1536 bytes is stored
				// as "1.5".
				row["FileLength"] = System.Convert.ToString(Math.Round((NextFilePath.Length/1024.0f), 3));
                row["AddDate"] = NextFilePath.CreationTime;
                row["LastTime"] = NextFilePath.LastAccessTime;
				FilesTable.Rows.Add(row); //增加一行
				// The total adds raw byte lengths, not the rounded kilobyte values. Files in
				// subfolders are not counted.
				filesSum += NextFilePath.Length; //此目录所有文件容量
			}
			// Read after the loop, so an empty folder gives 0.
			this.RowsSum = FilesTable.Rows.Count; //行数
			return filesSum;
		}
	}
}
