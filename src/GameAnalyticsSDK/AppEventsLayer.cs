/*
 * Enumerations for analytics events: error severity, gender, progression status and resource flow
 * direction. Each one starts with Undefined as its zero value.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAGender
    {
        Undefined, // not defined
        male,
        female
    };

    public enum GAProgressionStatus
    {
        Undefined, // not defined
        Start,
        Complete,
        Fail
    };

    public enum GAResourceFlowType
    {
        Undefined, // not defined
        Source,
        Sink
    };
}
