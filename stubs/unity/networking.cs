// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest.Post with
// multipart sections does real HTTP through HttpClient. The request is answered when it
// is sent; responseCode is 0 and the text empty when nothing answers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
	public interface IMultipartFormSection
	{
		string sectionName { get; }
		byte[] sectionData { get; }
	}

	public class MultipartFormDataSection : IMultipartFormSection
	{
		public string sectionName { get; }
		public byte[] sectionData { get; }
		public MultipartFormDataSection(string name, string data) { sectionName = name; sectionData = Encoding.UTF8.GetBytes(data ?? ""); }
	}

	public class DownloadHandler : IDisposable
	{
		public string text { get; internal set; } = "";
		public void Dispose() { }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; }
		readonly List<IMultipartFormSection> sections;
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		UnityWebRequest(string url, List<IMultipartFormSection> sections) { this.url = url; this.sections = sections; }

		public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections) => new UnityWebRequest(uri, multipartFormSections);

		/// <summary>
		/// SendWebRequest blocks until an answer arrives or the 10-second timeout passes, so isDone
		/// is already true on return; Unity's returns at once and completes later.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			try
			{
				using var form = new MultipartFormDataContent();
				foreach (var s in sections) form.Add(new ByteArrayContent(s.sectionData), s.sectionName);
				using var answer = client.PostAsync(url, form).GetAwaiter().GetResult();
				responseCode = (long)answer.StatusCode;
				downloadHandler.text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				responseCode = 0;
				error = "Cannot connect to destination host";
				Debug.Log("UnityWebRequest " + url + ": " + e.Message);
			}
			isDone = true;
			return new UnityWebRequestAsyncOperation();
		}

		public void Dispose() { }
	}
}
