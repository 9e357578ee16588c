/*
 * Login form input plus an error message; RememberMe is nullable, so unset differs from false.
 */
using System.ComponentModel.DataAnnotations;

namespace MobileApp.Models
{
    public class LoginViewModel
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public bool? RememberMe { get; set; }

        public string ErrorMessage { get; set; }
    }
}
