// Stand-in for VoxelBusters Essential Kit (share sheet): no native sheet is shown; it logs
// what it was handed and answers the completion callback as if the user closed it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.CoreLibrary
{
	public class URLString
	{
		public string value { get; }
		URLString(string value) { this.value = value; }
		public static URLString URLWithPath(string path) => new URLString(path);
		public override string ToString() => value;
	}

	public class Error { }
}

namespace VoxelBusters.EssentialKit
{
	using VoxelBusters.CoreLibrary;

	public enum ShareSheetResultCode { Unknown, Done, Cancelled }

	public class ShareSheetResult
	{
		public ShareSheetResultCode ResultCode { get; }
		internal ShareSheetResult(ShareSheetResultCode code) { ResultCode = code; }
	}

	public delegate void EventCallback<TResult>(TResult result, Error error);

	public class ShareSheet
	{
		readonly List<string> items = new List<string>();
		EventCallback<ShareSheetResult> callback;
		public static ShareSheet CreateInstance() => new ShareSheet();
		public void AddText(string text) => items.Add("text: " + text);
		public void AddURL(URLString url) => items.Add("url: " + url);
		public void SetCompletionCallback(EventCallback<ShareSheetResult> callback) => this.callback = callback;
		public void Show()
		{
			Debug.Log("ShareSheet.Show " + string.Join(", ", items));
			callback?.Invoke(new ShareSheetResult(ShareSheetResultCode.Done), null);
		}
	}
}
