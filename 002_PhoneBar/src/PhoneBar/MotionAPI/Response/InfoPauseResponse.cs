/*
 * Response naming one pause by an integer Id and a Name, with Result from BaseResponse and the
 * IInfoPauseResponse contract.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class InfoPauseResponse : BaseResponse, IInfoPauseResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
