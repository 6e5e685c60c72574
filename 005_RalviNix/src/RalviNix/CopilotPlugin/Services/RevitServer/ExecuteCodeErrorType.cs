/*
 * Failure categories for code execution; EnumMember gives each a lowercase name, such as "compile"
 * for Compile, for serializers that honor it.
 */
using System.Runtime.Serialization;

namespace RalviNix.CopilotPlugin.Services.RevitServer;

internal enum ExecuteCodeErrorType
{
    [EnumMember(Value = "compile")]
    Compile,

    [EnumMember(Value = "runtime")]
    Runtime,

    [EnumMember(Value = "timeout")]
    Timeout,

    [EnumMember(Value = "cancel")]
    Cancel
}
