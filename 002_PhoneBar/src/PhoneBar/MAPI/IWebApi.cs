/*
 * Defines the backend-independent client contract: which backend it targets, credential checks,
 * login, agent lookup and listing, and avatar loading.
 */
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using PhoneBar.MAPI.Models;
using PhoneBar.MAPI.Request;
using PhoneBar.MAPI.Response;
using PhoneBar.MAPI.Shuttle.Response;

namespace PhoneBar.MAPI
{
    public interface IWebApi
    {
        Models.MotionVersionEnum MotionVersion { get; }

        Task<AuthLocalResponse> AuthLocal(AuthLocalRequest input);

        BitmapImage GetAvatarUser(int userId);

        Task<BitmapImage> GetAvatarUserAsync(int userId);

        /// <summary>
        /// Unlike the other members, GetUser returns a Shuttle-specific response type.
        /// </summary>
        Task<ShGetUserResponse> GetUser(int idUser);

        Task<GetUsersResponse> GetUsers(GetUsersRequest input);

        Task<LoginResponse> Login(LoginRequest input);
    }
}
