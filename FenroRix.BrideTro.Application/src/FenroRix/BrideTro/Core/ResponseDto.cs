namespace FenroRix.BrideTro.Core
{
    /// <summary>
    /// 云端接口返回结果
    /// </summary>
    public class ResponseDto<T>
    {
        /// <summary>
        /// When false, RequestHelper throws with Errors as the message and Data is not read.
        /// </summary>
        public bool Succeeded { get; set; }

        public string? Errors { get; set; }

        public T Data { get; set; }
    }
}
