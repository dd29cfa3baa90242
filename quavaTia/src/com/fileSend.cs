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
		//网站服务器会当作程序执行的文件后缀
		private static string[] scriptSufix = new string[]{"aspx","asmx","ashx","ascx","asax","axd","asp","asa","cer","cshtml","vbhtml","svc","rem","soap","config","master"};
		public string filepath
		{
			get
			{
				if(_filepath == "")
				{
					throw new Exception("no update!");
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
				string[]pathList;
				string filename;
				string[] sufixList;
				string sufix;
				string filetime;
				string fileNS;

				//解析文件路径得到文件
				pathList = filepath.Split('\\');
				filename = pathList[pathList.Length-1];

				//解析文件名得到文件后缀
				sufixList = filename.Split(new char[1]{'.'});
				sufix = sufixList[sufixList.Length-1];
				if(Array.IndexOf(scriptSufix, sufix.Trim().ToLower()) >= 0)
				{
					throw new Exception("不能上传的文件类型:" + sufix);
				}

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
