using System;
using System.Web.UI.HtmlControls;

namespace quavaTia.com
{
	/// <summary>
	/// Summary description for fileSend.
	/// </summary>
	public class fileSend
	{
		private string _filepath = "";
		public string filepath
		{
			get
			{
				if(_filepath == "")
				{
					Exception ex = new Exception("no update!");
					throw ex;
				}
				return this._filepath;
			}
		}

		public fileSend()
		{
		}

		/// <summary>
		/// upload a file specified by an HtmlInputFile control.
		/// </summary>
		/// <param name="inputF">the HtmlInputFile control to which the file is from</param>
		/// <param name="folderpath">the path to which the uploaded file to be saved</param>
		/// <returns>boolean type.  if execution succeeded, return true, otherwise, return false</returns>
		public bool UpdateFile(HtmlInputFile inputF,string folderpath)
		{
			System.Web.HttpPostedFile f = inputF.PostedFile;
			try
			{
				string rootpath = System.Web.HttpRuntime.AppDomainAppPath;
				string filepath = f.FileName;
				string[]a1;
				string filename;
				string[] sufixList;
				string sufix;
				string filetime;
				string fileNS;

				//解析文件路径得到文件
				a1 = filepath.Split('\\');
				filename = a1[a1.Length-1];

				//解析文件名得到文件后缀
				sufixList = filename.Split(new char[1]{'.'});
				sufix = sufixList[sufixList.Length-1];

				//用当前时间构造新的文件名
				filetime= DateTime.Now.Ticks.ToString();
				fileNS = filetime + "." + sufix;

				f.SaveAs(rootpath + folderpath + fileNS);
				this._filepath = fileNS;

				return true;
			}
			catch(Exception ex)
			{
				Debug.myDebug.debug("文件传送器:" + ex.Message);
				return false;
			}

		}
	}
}
