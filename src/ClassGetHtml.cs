/*
 * Downloads the bytes at a URL using the process's default credentials and decodes them into text,
 * returning an empty string on any failure.
 */
using System.Net;
using System.Text;

namespace WordDown
{
	internal class ClassGetHtml
	{

		public static string GetWebHtml(string url,string charSet) // 参数为请求的Url和转换后的文本描述
		{
			string str="";
			//从远程资源下载数据
			WebClient myWebClient = new WebClient();
			try
			{
				myWebClient.Credentials=CredentialCache.DefaultCredentials;
				byte[] a= myWebClient.DownloadData(url); //DownloadData为Byte数组（也可是文件格式,试用于文件之类的东东）
				str= Encoding.Default.GetString(a); //把byte数组转换成文本格式
				// The bytes are decoded again only for a named charset that differs from the
				// default; an unknown charset name throws, which makes the call return an empty
				// string.
				if (charSet!=null &&  charSet!="" &&  !Equals(Encoding.GetEncoding(charSet),Encoding.Default))  str= Encoding.GetEncoding(charSet).GetString(a);
				if (str.Length  >0)
				{
					return str;
				}
				else
				{
					return "";
				}
			}
			catch
			{
				return "";
			}
			finally
			{
				//释放资源
				myWebClient.Dispose();
			}
		}
	}
}
