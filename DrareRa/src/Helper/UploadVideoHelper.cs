/*
 * Uploads a local video to the Aliyun video-on-demand service and returns a play URL. UploadVideo
 * runs in a fixed order. First a VOD client built from the caller's key pair gets upload
 * credentials and a video id. The Base64 JSON credentials then build an OSS client with a
 * temporary security token, and the file is uploaded in resumable parts. Finally the credentials
 * are refreshed and the CDN play info for that video id is fetched. Exceptions are not caught
 * here.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;

namespace DrareRa.Helper
{
	public class UploadVideoHelper
	{
		public bool stop = false;
		// 普通上传
		public string UploadVideo(string accessKeyId,
			string accessKeySecret,
			string localFile,
			string checkpointDir,
			 string title)
		{

			// 创建点播客户端。
			Aliyun.Acs.Core.DefaultAcsClient client = this.InitVodClient(accessKeyId, accessKeySecret);

			// 发起上传凭证请求，获取上传地址和上传凭证。
			Aliyun.Acs.vod.Model.V20170321.CreateUploadVideoResponse createUploadVideoResponse = this.CreateUploadVideo(client, title);
			// This video id ties the later refresh and play-info calls to the same upload.
			string videoId = createUploadVideoResponse.VideoId;

			// 使用上传地址和上传凭证初始化一个Oss客户端。
			JObject uploadAuth = JObject.Parse(Base64Decode(createUploadVideoResponse.UploadAuth));
			JObject uploadAddress = JObject.Parse(Base64Decode(createUploadVideoResponse.UploadAddress));
			Aliyun.OSS.OssClient ossClient = this.InitOssClient(uploadAuth, uploadAddress);

			// 使用客户端进行文件上传。
			this.UploadLocalFile(ossClient, uploadAddress, localFile, checkpointDir);
			// 刷新上传凭证。
			this.RefreshUploadVideo(client, videoId);
			// 获取播放地址
			return this.GetPlayUrl(client, videoId).PlayInfoList[0].PlayURL;
		}

		#region facade API
		private Aliyun.Acs.Core.DefaultAcsClient InitVodClient(string accessKeyId, string accessKeySecret)
		{
			// The VOD client is always built for the cn-shanghai region profile.
			Aliyun.Acs.Core.Profile.IClientProfile profile = Aliyun.Acs.Core.Profile.DefaultProfile.GetProfile("cn-shanghai", accessKeyId, accessKeySecret);
			return new Aliyun.Acs.Core.DefaultAcsClient(profile);
		}

		private Aliyun.OSS.OssClient InitOssClient(JObject uploadAuth, JObject uploadAddress)
		{
			// The decoded JSON must contain Endpoint, AccessKeyId, AccessKeySecret and
			// SecurityToken. A missing key makes GetValue return null, and ToString then throws.
			string endpoint = uploadAddress.GetValue("Endpoint").ToString();
			string accessKeyId = uploadAuth.GetValue("AccessKeyId").ToString();
			string accessKeySecret = uploadAuth.GetValue("AccessKeySecret").ToString();
			string securityToken = uploadAuth.GetValue("SecurityToken").ToString();
			return new Aliyun.OSS.OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);
		}

		private void UploadLocalFile(
			Aliyun.OSS.OssClient ossClient, JObject uploadAddress, string localFile, string checkpointDir)
		{
			string bucketName = uploadAddress.GetValue("Bucket").ToString();
			string objectName = uploadAddress.GetValue("FileName").ToString();
			// Parts are 4 * 1024 * 1024 = 4,194,304 bytes and three upload at once, so a 100 MiB
			// file goes up as 25 parts. CheckpointDir lets an interrupted upload resume from its
			// saved progress.
			var request = new Aliyun.OSS.UploadObjectRequest(bucketName, objectName, localFile)
			{
				PartSize = 4 * 1024 * 1024,
				ParallelThreadCount = 3,
				// 断点续传上传。
				CheckpointDir = checkpointDir,

			};
			request.StreamTransferProgress += (o, t) =>
			{
				if (stop)//此处为真 释放请求和客户端的引用
				{
					request = null;
					ossClient = null;
				}
			};
			ossClient.ResumableUploadObject(request);
		}

		private Aliyun.Acs.vod.Model.V20170321.CreateUploadVideoResponse CreateUploadVideo(Aliyun.Acs.Core.DefaultAcsClient vodClient, string title)
		{
			// The upload is named with a new GUID in N format, which is 32 hex digits without
			// hyphens, plus .mp4. That suffix is used whatever the local file's extension.
			var request = new Aliyun.Acs.vod.Model.V20170321.CreateUploadVideoRequest();
			request.AcceptFormat = Aliyun.Acs.Core.Http.FormatType.JSON;
			//设置文件名。
			request.FileName = Guid.NewGuid().ToString("N") + ".mp4";
			//视频标题(必填参数)
			request.Title = title;
			//视频分类ID(必填参数)
			request.CateId = 1000118675;
			//设置连接超时100秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetConnectTimeoutInMilliSeconds(100000);
			//设置读取超时10秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetReadTimeoutInMilliSeconds(10000);
			return vodClient.GetAcsResponse(request);
		}

		private Aliyun.Acs.vod.Model.V20170321.RefreshUploadVideoResponse RefreshUploadVideo(Aliyun.Acs.Core.DefaultAcsClient vodClient, string videoId)
		{
			Aliyun.Acs.vod.Model.V20170321.RefreshUploadVideoRequest request = new Aliyun.Acs.vod.Model.V20170321.RefreshUploadVideoRequest();
			request.AcceptFormat = Aliyun.Acs.Core.Http.FormatType.JSON;
			//视频ID。
			request.VideoId = videoId;
			//设置连接超时100秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetConnectTimeoutInMilliSeconds(100000);
			//设置读取超时10秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetReadTimeoutInMilliSeconds(10000);
			return vodClient.GetAcsResponse(request);
		}

		private Aliyun.Acs.vod.Model.V20170321.GetPlayInfoResponse GetPlayUrl(Aliyun.Acs.Core.DefaultAcsClient vodClient, string videoId)
		{
			Aliyun.Acs.vod.Model.V20170321.GetPlayInfoRequest request = new Aliyun.Acs.vod.Model.V20170321.GetPlayInfoRequest();
			// UploadVideo takes PlayInfoList[0] from this response, so at least one play entry
			// must come back or UploadVideo throws.
			request.AcceptFormat = Aliyun.Acs.Core.Http.FormatType.JSON;
			//视频ID。
			request.VideoId = videoId;
			//返回CDN地址(默认OSS)
			request.OutputType = "cdn";
			//设置连接超时100秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetConnectTimeoutInMilliSeconds(100000);
			//设置读取超时10秒。
			((Aliyun.Acs.Core.Http.HttpRequest)request).SetReadTimeoutInMilliSeconds(10000);
			return vodClient.GetAcsResponse(request);
		}
		#endregion

		#region private methods

		private static string Base64Decode(string content)
		{
			byte[] bytes = Convert.FromBase64String(content);
			// The bytes are turned into text with Encoding.Default, the process's default
			// encoding, before JObject.Parse reads them.
			return Encoding.Default.GetString(bytes);
		}
		#endregion
	}
}
