using System;

namespace CyroTro.Entity
{
    /// <summary>
    /// 阿里云音视频媒体处理相关通知
    /// </summary>
    public class ALIYUNMNSMESSAGE
    {
        /// <summary>
        /// Property names mirror the keys of the transcoding notification. Size as an int holds at
        /// most 2,147,483,647 bytes.
        /// </summary>
        public string Status { get; set; }//转码状态，fail：失败，success:成功
        public bool IsAudio { get; set; }//是否为转码的音频
        public string VideoId { get; set; }//视频id
        public string EventType { get; set; }//日志类型，TranscodeComplete：转码的结果
        public int Size { get; set; }//视频文件大小，单位为 byte
        public string Definition { get; set; }//转码模板名
        public string Fps { get; set; }//帧率
        public DateTime StartTime { get; set; }//转码开始时间，UTC 时间，ISO8601 格式，比如 2016-01-25T09:18:10Z
        /// <summary>
        /// As a float, Duration keeps only about 7 significant digits.
        /// </summary>
        public float Duration { get; set; }//转码后的文件时长, 单位：毫秒。注意：这个是浮点数类型，表示视频转码后的时长精确到小数点3位，比如：10843.333这个为视频源文件的时长，可以利用这个项判断给予用户的积分规则
        public string Bitrate { get; set; }//源视频的码率，单位为 bit/s
        public bool Encrypt { get; set; }//是否转码为加密视频
        public string FileUrl { get; set; }//转码后的视频地址, 输入为 http 协议时为输入文件的完整http地址，若为 oss 协议，则为 oss://bucket/object 形式
        public string Format { get; set; }//转封装后输出的视频格式
        public DateTime FinishTime { get; set; }//转码结束时间，UTC 时间，ISO8601 格式，比如 2016-01-25T09:25:10Z
        public DateTime EventTime { get; set; }//通知时间，UTC 时间，ISO8601 格式，比如 2016-01-25T12:27:51Z
        public int Height { get; set; }//视频高，单位为像素
        public int Width { get; set; }//视频宽，单位为像素
        public string JobId { get; set; }//转码任务 ID
    }
}
