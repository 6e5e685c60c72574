/*
 * Authorization reply with two flags and an error message; the lower-case property names are also
 * the JSON names.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class AuthResult
{
    public bool success { get; set; }
    public bool auth { get; set; }
    public string errorMessage { get; set; }
}
