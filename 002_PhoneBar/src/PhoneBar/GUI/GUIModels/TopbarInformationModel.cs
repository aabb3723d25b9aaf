/*
 * Bundles the auth, user, account and phone models into one object for the top bar; all four are
 * set once by the constructor and are read-only from outside.
 */
namespace PhoneBar.GUI.GUIModels
{
    using PhoneBar.Model;

    public class TopbarInformationModel
    {
        public Auth AuthModel { get; private set; }
        public User UserModel { get; private set; }
        public Account AccountModel { get; private set; }
        public Phone PhoneModel { get; private set; }

        public TopbarInformationModel(Auth auth, User user, Account account, Phone phone)
        {
            this.UserModel = user;
            this.AccountModel = account;
            this.PhoneModel = phone;
            this.AuthModel = auth;
        }
    }
}
