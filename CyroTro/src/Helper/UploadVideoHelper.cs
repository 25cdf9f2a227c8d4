/*
 * Uploads a local video to Alibaba Cloud VOD and returns a play URL for it. UploadVideo runs its
 * steps in order, each needing the output of the step before it. A VOD client is built from the
 * caller's keys, and CreateUploadVideo returns a video ID plus Base64 JSON holding temporary OSS
 * credentials and the target bucket and object. An OSS client built from those credentials uploads
 * the file in resumable parts. RefreshUploadVideo and GetPlayInfo are then called with the same
 * video ID, and an exception from any call passes out of UploadVideo.
 */
using System;
using System.Text;
using Aliyun.OSS;
using Aliyun.OSS.Util;
using Aliyun.Acs.vod.Model.V20170321;
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Http;
using Aliyun.Acs.Core.Profile;
using Newtonsoft.Json.Linq;

namespace CyroTro.Helper
{
    public class UploadVideoHelper
    {
        /// <summary>
        /// Checked on each upload progress event by the handler in UploadLocalFile.
        /// </summary>
        public bool stop=false;

        public string UploadVideo(string accessKeyId, string accessKeySecret, string localFile, string checkpointDir,string title)
        {
            //1初始化点播客户端
            DefaultAcsClient vodClient = InitVodClient(accessKeyId, accessKeySecret);
            //2发送创建视频的请求
            CreateUploadVideoResponse createUploadVideoResponse = CreateUploadVideo(vodClient, title);
            // The video ID links the later refresh and play-address requests to this upload; the
            // method returns the first entry of PlayInfoList, and an empty list throws.
            string videoId = createUploadVideoResponse.VideoId;
            // UploadAuth and UploadAddress arrive Base64-encoded; each decodes to a JSON object
            // whose fields are read by name in InitOssClient and UploadLocalFile.
            JObject uploadAuth = JObject.Parse(Base64Decode(createUploadVideoResponse.UploadAuth));
            JObject uploadAddress = JObject.Parse(Base64Decode(createUploadVideoResponse.UploadAddress));

            //3初始化OSS客户端
            OssClient ossClient = InitOssClient(uploadAuth, uploadAddress);
            //4上传文件
            UploadLocalFile(ossClient, uploadAddress, localFile, checkpointDir);
            //5刷新视频元数据
            RefreshUploadVideo(vodClient, videoId);
            //6获取播放地址
            return GetPlayUrl(vodClient, videoId).PlayInfoList[0].PlayURL;
        }
        /// <summary>
        /// 初始化点播服务的客户端
        /// </summary>
        /// <returns></returns>
        private DefaultAcsClient InitVodClient(string accessKeyId, string accessKeySecret)
        {
            // 点播服务接入地址 cn-shanghai
            IClientProfile profile = DefaultProfile.GetProfile("cn-shanghai", accessKeyId, accessKeySecret);
            DefaultAcsClient client = new DefaultAcsClient(profile);
            return client;
        }
        /// <summary>
        /// 初始化OSS客户端
        /// </summary>
        /// <returns></returns>
        private OssClient InitOssClient(JObject uploadAuth, JObject uploadAddress)
        {
            //获取前面的keyId key secret token 传给Oss客户端进行oss上传
            string accessKeyId = uploadAuth.GetValue("AccessKeyId").ToString();
            // The temporary credentials returned by CreateUploadVideo, not the caller's keys,
            // authorize the OSS upload, and the security token must be sent with them.
            string accessKeySecret = uploadAuth.GetValue("AccessKeySecret").ToString();
            string securityToken = uploadAuth.GetValue("SecurityToken").ToString();
            string endpoint = uploadAddress.GetValue("Endpoint").ToString();
            //初始化ossClient
            return new OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);
        }
        /// <summary>
        /// 断点续传上传
        /// </summary>
        /// <param name="ossClient"></param>
        /// <param name="uploadAddress"></param>
        /// <param name="localFile"></param>
        /// <param name="checkpointDir"></param>
        private void UploadLocalFile(OssClient ossClient, JObject uploadAddress, string localFile, string checkpointDir)
        {
            // Bucket and FileName name the OSS destination that VOD assigned to this video. Parts
            // are 4 × 1024 × 1024 = 4,194,304 bytes, so a 104,857,600-byte file makes 25 parts,
            // sent three at a time, with progress recorded in checkpointDir so that a later call
            // with the same directory can resume.
            string bucket = uploadAddress.GetValue("Bucket").ToString();
            string objectName = uploadAddress.GetValue("FileName").ToString();
            // 创建上传请求。
            UploadObjectRequest request = new UploadObjectRequest(bucket, objectName, localFile)
            {
                // 指定上传的分片大小。
                PartSize = 4 * 1024 * 1024,
                // 指定上传的并发线程数。
                ParallelThreadCount = 3,
                CheckpointDir = checkpointDir
            };
            // The handler runs on each progress report and acts only when stop is true, clearing
            // its captured request and client variables and returning.
            request.StreamTransferProgress += (o, t) =>
            {
                if (stop == true)
                {
                    request = null;
                    ossClient = null;
                    return;
                }
            };
            // 断点续传上传。
            ossClient.ResumableUploadObject(request);
        }
        /// <summary>
        /// 创建视频上传地址和凭证,拿到客户端连接oss发送请求的验证信息
        /// </summary>
        /// <returns></returns>
        private CreateUploadVideoResponse CreateUploadVideo(DefaultAcsClient vodClient, string title)
        {
            CreateUploadVideoRequest request = new CreateUploadVideoRequest();
            request.AcceptFormat = FormatType.JSON;
            // A random GUID in "N" form (32 hex digits, no dashes) plus ".mp4" gives each upload
            // its own file name, whatever the local file is called.
            request.FileName = Guid.NewGuid().ToString("N") + ".mp4";
            request.Title = title;
            request.CateId = 1000118675;

            // 100,000 ms to connect but only 10,000 ms to read; the same pair is set on all three
            // VOD requests.
            request.SetConnectTimeoutInMilliSeconds(100000);
            request.SetReadTimeoutInMilliSeconds(10000);
            return vodClient.GetAcsResponse(request);
        }
        /// <summary>
        /// 刷新视频元数据,里面包含元数据的旧地址。视频id
        /// 
        /// </summary>
        /// <returns></returns>
        private RefreshUploadVideoResponse RefreshUploadVideo(DefaultAcsClient vodClient, string videoId)
        {
            RefreshUploadVideoRequest request = new RefreshUploadVideoRequest();
            request.AcceptFormat = FormatType.JSON;
            // Uses the ID returned by CreateUploadVideo; UploadVideo does not read the response.
            request.VideoId = videoId;
            request.SetConnectTimeoutInMilliSeconds(100000);
            request.SetReadTimeoutInMilliSeconds(10000);
            return vodClient.GetAcsResponse(request);
        }
        /// <summary>
        /// 根据视频ID获取视频播放地址
        /// </summary>
        /// <param name="vodClient"></param>
        /// <param name="videoId"></param>
        /// <returns></returns>
        private GetPlayInfoResponse GetPlayUrl(DefaultAcsClient vodClient, string videoId)
        {
            // OutputType "cdn" asks for CDN play addresses for the video ID.
            GetPlayInfoRequest request = new GetPlayInfoRequest
            {
                AcceptFormat = FormatType.JSON,
                VideoId = videoId,
                OutputType = "cdn"
            };
            request.SetConnectTimeoutInMilliSeconds(100000);
            request.SetReadTimeoutInMilliSeconds(10000);
            return vodClient.GetAcsResponse(request);
        }

        private static string Base64Decode(String content)
        {
            byte[] outputb = Convert.FromBase64String(content);
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so the decoding depends on the runtime.
            return Encoding.Default.GetString(outputb);
        }
    }
}
