/*
 * Nancy bootstrapper that registers the logged-in User in the application container after the base
 * setup, so module constructors can take that user.
 */
using Nancy;
using Nancy.TinyIoc;
using PhoneBar.Model;

namespace PhoneBar.Helpers
{
    public class MotionBootstrapper : DefaultNancyBootstrapper
    {
        private readonly User _userLogged;

        public MotionBootstrapper(User userLogged)
        {
            _userLogged = userLogged;
        }

        protected override void ConfigureApplicationContainer(TinyIoCContainer container)
        {
            base.ConfigureApplicationContainer(container);
            container.Register(_userLogged);
        }
    }
}
