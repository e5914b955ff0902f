/*
 * Exposes a remote recognition service as typed C# calls over plain HTTP with JSON bodies. Every
 * public method passes a fixed path, a verb and an optional request object to CreateRequest.
 * CreateRequest serializes the body, sends it, reads the whole reply through ReadStream and
 * deserializes it into the reply type. The only shared state is the base URL, fixed at
 * construction. Failures never escape as exceptions: each public method catches them and returns a
 * reply whose code is ErrUnknown and whose message holds the exception text, so callers must check
 * the returned code after every call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using EvdaRen.TorriVia.Model;
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Client
{
    /// <summary>
    /// HTTP客户端 Sdk接口提供者
    /// </summary>
    public class HttpClient
    {
        readonly string baseURL = "";

        /// <summary>
        /// HTTP客户端构建器
        /// </summary>
        /// <param name="host">IP</param>
        /// <param name="port">端口号</param>
        public HttpClient(string host, string port)
        {
            baseURL = string.Format("http://{0}:{1}", host, port);
        }

        /// <summary>
        /// HTTP客户端构造器
        /// </summary>
        /// <param name="baseURL">URL地址</param>
        public HttpClient(string baseURL)
        {
            // Stored verbatim, so the caller must supply scheme, host and port, without a trailing
            // slash.
            this.baseURL = baseURL;
        }

        /// <summary>
        /// 读取流方法
        /// </summary>
        /// <param name="stream">Http流</param>
        /// <returns>用户参数</returns>
        private byte[] ReadStream(Stream stream)
        {
            // Collects the response bytes in a growing list, because the total length is not known
            // in advance.
            List<byte> bytes = new List<byte>();
            byte[] temp = new byte[1024];
            // Each Read asks for at most 1000 bytes, so only that part of the 1024-byte buffer is
            // ever filled. A return of 0 means the stream has ended.
            int readLength = stream.Read(temp, 0, 1000);

            // Keeps reading until Read reports 0. A 2500-byte body arriving in full chunks is read
            // as 1000, 1000 and 500, then 0 ends the loop.
            while (readLength > 0)
            {
                // Only the first readLength bytes are copied, because the rest of the buffer may
                // hold stale data from an earlier, longer read.
                for (int i = 0; i < readLength; i++)
                {
                    bytes.Add(temp[i]);
                }

                readLength = stream.Read(temp, 0, 1000);
            }

            // Returns the concatenated body. An empty response gives an empty array.
            return bytes.ToArray();
        }

        /// <summary>
        /// Http请求方法
        /// </summary>
        /// <typeparam name="T">请求参数数据格式</typeparam>
        /// <typeparam name="F">请求最终数据格式</typeparam>
        /// <param name="method">请求方式</param>
        /// <param name="url">url</param>
        /// <param name="body">请求体</param>
        /// <returns>返回数据</returns>
        private F CreateRequest<T, F>(string method, string url, T body)
        {
            // The relative path is appended to the base URL by plain string concatenation, with no
            // escaping or slash handling.
            var request = (HttpWebRequest)WebRequest.Create($"{this.baseURL}{url}");
            request.Method = method;
            // Set for every request, including GETs that send no body.
            request.ContentType = "application/json";
            // A null body skips the request stream entirely, so no payload is sent. All the
            // parameterless public methods rely on this by passing null.
            if (body != null)
            {
                using (var stream = request.GetRequestStream())
                {
                    // The body is serialized with default Json.NET settings and indented
                    // formatting, encoded as UTF-8. ConverterJSON.Settings applies only to
                    // responses.
                    var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, Formatting.Indented));
                    stream.Write(data, 0, data.Length);
                }
            }

            // GetResponse throws a WebException for connection failures and for non-success HTTP
            // status codes, so an error reply's body is never parsed here. The exception goes up
            // to the public wrapper. The using block disposes the response after parsing.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
            var responseByte = this.ReadStream(response.GetResponseStream());
            // The entire body is decoded as UTF-8 and mapped onto F with the shared settings.
            // Malformed JSON throws, which the caller's catch turns into an ErrUnknown reply.
            return JsonConvert.DeserializeObject<F>(Encoding.UTF8.GetString(responseByte), ConverterJSON.Settings);
            }
        }

        /// <summary>
        /// 初始化识别库
        /// </summary>
        /// <returns>错误提示信息</returns>
        public PublicReply Init()
        {
            // Every public method follows this pattern. The call is wrapped so that any exception,
            // from the network, HTTP status or JSON, becomes a returned error object instead of
            // propagating.
            try
            {
                // Uses object as the body type only to satisfy the generic signature, because the
                // body is null.
                return this.CreateRequest<object, PublicReply>("POST", $"/grpc/init", null);
            }
            catch (System.Exception e)
            {
                // Msg holds e.ToString(), which includes the exception type and stack trace, not
                // just the message.
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 设置标品性能
        /// </summary>
        /// <param name="body">标品性能设置</param>
        /// <returns>错误提示信息</returns>
        public PublicReply SetPerformanceMode(SetPerformanceModeRequest body)
        {
            try
            {
                // Shares its path with GetPerformanceMode, and only the POST verb makes this the
                // setter.
                return this.CreateRequest<SetPerformanceModeRequest, PublicReply>("POST", $"/grpc/performance/mode", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 查询性能模式
        /// </summary>
        /// <returns>性能模式结果</returns>
        public GetPerformanceModeReply GetPerformanceMode()
        {
            try
            {
                // Same path as SetPerformanceMode, read with GET.
                return this.CreateRequest<object, GetPerformanceModeReply>("GET", $"/grpc/performance/mode", null);
            }
            catch (System.Exception e)
            {
                // Reply types that carry data put the error inside Status. Their data fields keep
                // default values on failure, so Status must be checked before Mode is used.
                return new GetPerformanceModeReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 进入学习模式匹配与标记
        /// </summary>
        /// <returns>错误提示信息</returns>
        public StudyModeMatchingReply StudyModeMatching()
        {
            try
            {
                // POST without a body. Total is only meaningful when the returned Status reports
                // success.
                return this.CreateRequest<object, StudyModeMatchingReply>("POST", $"/grpc/study/mode/matching", null);
            }
            catch (System.Exception e)
            {
                return new StudyModeMatchingReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 反初始化识别库
        /// </summary>
        /// <returns>错误提示信息</returns>
        public PublicReply UnInit()
        {
            try
            {
                // POST without a body, using the same error handling as Init.
                return this.CreateRequest<object, PublicReply>("POST", $"/grpc/uninit", null);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <returns>版本号</returns>
        public GetVersionReply GetVersion()
        {
            try
            {
                // On failure, Version stays null and only Status is populated.
                return this.CreateRequest<object, GetVersionReply>("GET", $"/grpc/version", null);
            }
            catch (System.Exception e)
            {
                return new GetVersionReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 获取摄像头的画面
        /// </summary>
        /// <returns>画面</returns>
        public GetCameraStreamReply GetCameraImage()
        {
            try
            {
                // Image is a Base64 string in the reply. On failure it stays null.
                return this.CreateRequest<object, GetCameraStreamReply>("GET", $"/grpc/camera/image", null);
            }
            catch (System.Exception e)
            {
                return new GetCameraStreamReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 打开指定的摄像头
        /// </summary>
        /// <param name="body">摄像头配置</param>
        /// <returns>错误提示信息</returns>
        public PublicReply OpenCamera(OpenCameraRequest body)
        {
            try
            {
                // The camera ID from the request body is serialized as "id".
                return this.CreateRequest<OpenCameraRequest, PublicReply>("POST", $"/grpc/camera/open", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns>设备信息</returns>
        public GetDeviceInfoReply GetDeviceInfo()
        {
            try
            {
                // On failure, Serial stays null and Activate stays false, so a false Activate
                // alone does not show the device is inactive.
                return this.CreateRequest<object, GetDeviceInfoReply>("GET", $"/grpc/device/info", null);
            }
            catch (System.Exception e)
            {
                return new GetDeviceInfoReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 同步PLU
        /// </summary>
        /// <param name="body">PLU数据</param>
        /// <returns>错误提示信息</returns>
        public PublicReply PluSync(PluSyncRequest body)
        {
            try
            {
                // The whole PLU list goes in one request body, so its size decides the payload
                // size.
                return this.CreateRequest<PluSyncRequest, PublicReply>("POST", $"/grpc/plu/sync", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="body">激活参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply Activate(ActivateRequest body)
        {
            try
            {
                // Sends license and sign together in one JSON body.
                return this.CreateRequest<ActivateRequest, PublicReply>("POST", $"/grpc/activate", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 删除指定PLU对应的学习数据
        /// </summary>
        /// <param name="body">请求参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply RemovePluStudyData(RemovePluStudyDataRequest body)
        {
            try
            {
                // Path differs from DeletePluData only by the "study" segment. The two send the
                // same "id" shape.
                return this.CreateRequest<RemovePluStudyDataRequest, PublicReply>("POST", $"/grpc/delete/plu/study/data", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 获取学习数据
        /// </summary>
        /// <returns>学习数据</returns>
        public GetStudyDataReply GetStudyData()
        {
            try
            {
                // Shares its path with SetStudyData, and GET selects the read.
                return this.CreateRequest<object, GetStudyDataReply>("GET", $"/grpc/study/data", null);
            }
            catch (System.Exception e)
            {
                return new GetStudyDataReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 设置学习数据
        /// </summary>
        /// <param name="body">学习数据</param>
        /// <returns>错误提示信息</returns>
        public PublicReply SetStudyData(SetStudyDataRequest body)
        {
            try
            {
                // Same path as GetStudyData, and POST selects the write.
                return this.CreateRequest<SetStudyDataRequest, PublicReply>("POST", $"/grpc/study/data", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 学习模式下标记PLU
        /// </summary>
        /// <param name="body">请求参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply StudyModeMark(StudyModeMarkRequest body)
        {
            try
            {
                // Sends a camera ID and a PLU object.
                return this.CreateRequest<StudyModeMarkRequest, PublicReply>("POST", $"/grpc/study/mode/mark", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// （第二套）标品优化输出开关
        /// </summary>
        /// <param name="body">开关参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply SwitchOutputOpt(SwitchOutputOptRequest body)
        {
            try
            {
                // A false Open is still sent, because only null values are dropped during
                // serialization and bool is never null.
                return this.CreateRequest<SwitchOutputOptRequest, PublicReply>("POST", $"/grpc/switch/output/optimization", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 强制标记指定PLU
        /// </summary>
        /// <param name="body">请求参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply AiMark(AiMarkRequest body)
        {
            try
            {
                // Same body shape as StudyModeMark but posted to a different path.
                return this.CreateRequest<AiMarkRequest, PublicReply>("POST", $"/grpc/ai/mark", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 校正学习数据
        /// </summary>
        /// <param name="body">学习数据</param>
        /// <returns>错误提示信息</returns>
        public PublicReply CorrectStudyData(CorrectStudyDataRequest body)
        {
            try
            {
                // Here the PLU is sent as a plain string, unlike the PLU objects sent by AiMark
                // and StudyModeMark.
                return this.CreateRequest<CorrectStudyDataRequest, PublicReply>("POST", $"/grpc/correct/study/data", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 获取摄像头列表
        /// </summary>
        /// <returns>摄像头列表</returns>
        public GetCameraListReply GetCameraList()
        {
            try
            {
                // On failure, Devices stays null rather than empty.
                return this.CreateRequest<object, GetCameraListReply>("GET", $"/grpc/camera/list", null);
            }
            catch (System.Exception e)
            {
                return new GetCameraListReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 删除指定的PLU数据
        /// </summary>
        /// <param name="body">请求参数</param>
        /// <returns>错误提示信息</returns>
        public PublicReply DeletePluData(DeletePluDataRequest body)
        {
            try
            {
                // Path differs from RemovePluStudyData only by the missing "study" segment.
                return this.CreateRequest<DeletePluDataRequest, PublicReply>("POST", $"/grpc/delete/plu/data", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 修改门店信息
        /// </summary>
        /// <param name="body">修改门店信息</param>
        /// <returns>错误提示信息</returns>
        public PublicReply EditShopInfo(EditShopInfoRequest body)
        {
            try
            {
                // Posts shop name and shop number.
                return this.CreateRequest<EditShopInfoRequest, PublicReply>("POST", $"/grpc/edit/shop/info", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// PLU匹配
        /// </summary>
        /// <param name="body">匹配看参数</param>
        /// <returns>匹配出来的数据</returns>
        public PluMatchReply PluMatch(PluMatchRequest body)
        {
            try
            {
                // On failure, MatchDatas stays null.
                return this.CreateRequest<PluMatchRequest, PluMatchReply>("POST", $"/grpc/plu/match", body);
            }
            catch (System.Exception e)
            {
                return new PluMatchReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 显示摄像头对应识别区域
        /// </summary>
        /// <returns>错误提示信息</returns>
        public PublicReply ShowCameraAreaView()
        {
            try
            {
                // Uses GET with no body even though it returns only a status.
                return this.CreateRequest<object, PublicReply>("GET", $"/grpc/show/camera/area", null);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 修改指定PLU的锁定状态
        /// </summary>
        /// <param name="body">修改锁定装</param>
        /// <returns>错误提示信息</returns>
        public PublicReply UpdatePluStatus(UpdatePluStatusRequest body)
        {
            try
            {
                // Posts a PLU object.
                return this.CreateRequest<UpdatePluStatusRequest, PublicReply>("POST", $"/grpc/update/plu/status", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }

        /// <summary>
        /// 识别请求，包括识别、重标记、手动匹配、搜索功能
        /// </summary>
        /// <param name="body">请求参数</param>
        /// <returns>结果集</returns>
        public AiMatchingReply AiMatching(AiMatchingRequest body)
        {
            try
            {
                // A single endpoint serves several kinds of request. The matching and mark types
                // in the body tell them apart.
                return this.CreateRequest<AiMatchingRequest, AiMatchingReply>("POST", $"/grpc/ai/matching", body);
            }
            catch (System.Exception e)
            {
                return new AiMatchingReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 获取摄像头对应的识别区域
        /// </summary>
        /// <returns>摄像头对应的识别区域</returns>
        public GetCameraAreaReply GetCameraArea()
        {
            try
            {
                // Shares its path with SetCameraArea, and GET selects the read. On failure,
                // CamArea stays null.
                return this.CreateRequest<object, GetCameraAreaReply>("GET", $"/grpc/camera/area", null);
            }
            catch (System.Exception e)
            {
                return new GetCameraAreaReply()
                {
                    Status = new PublicReply()
                    {
                        Code = ReplyCodeType.ErrUnknown,
                        Msg = e.ToString()
                    }
                };
            }
        }

        /// <summary>
        /// 设置摄像头对应的识别区域
        /// </summary>
        /// <param name="body">设置摄像头对应的识别区域</param>
        /// <returns>错误提示信息</returns>
        public PublicReply SetCameraArea(SetCameraAreaRequest body)
        {
            try
            {
                // Same path as GetCameraArea, and POST selects the write. Both the area and the
                // camera ID go in the body.
                return this.CreateRequest<SetCameraAreaRequest, PublicReply>("POST", $"/grpc/camera/area", body);
            }
            catch (System.Exception e)
            {
                return new PublicReply()
                {
                    Code = ReplyCodeType.ErrUnknown,
                    Msg = e.ToString()
                };
            }
        }
    }
}
