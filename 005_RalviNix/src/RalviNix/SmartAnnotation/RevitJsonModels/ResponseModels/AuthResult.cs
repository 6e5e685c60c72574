/*
 * Holds success and auth flags and an error message, with the lowercase property names kept as
 * written.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class AuthResult 
    {
        public bool success { get; set; }
        public bool auth { get; set; }
        public string errorMessage { get; set; }
    }
}
