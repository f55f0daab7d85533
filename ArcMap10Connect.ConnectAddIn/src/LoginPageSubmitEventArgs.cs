/*
 * Carries a login form's submitted user name, password and remember-me value, all strings.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class LoginPageSubmitEventArgs : EventArgs
    {
        public string RememberMe { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
