/*
 * Filters Unity logging by severity. A message is written only when the current LogLevel is at or
 * below the message's level, which depends on the Level values keeping their numeric order. Debug
 * builds allow info and above; other builds allow only warnings, errors and exceptions.
 */
using System;
using UnityEngine;

/// <summary>
/// Static methods for wrapping functions like <c>Debug.Log</c> with different log levels
/// to reduce unnecessary Xcode log spam.
/// </summary>
public class RW_Log
{    
    /// <summary>
    /// Current log level.
    /// </summary>
    public static Level LogLevel 
    { 
        get
        {
            // Depends only on the build type, so NO_LOGGING is never returned and the level cannot
            // be changed at run time.
            return Debug.isDebugBuild ? Level.INFO : Level.WARNING;
        }
    } 
    
    /// <summary>
    /// Log the specified message.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="gameObject">Game object prefab (set to null for none).</param>
    public static void Log(string message, UnityEngine.Object gameObject = null)
    {
        if(LogLevel <= Level.INFO)
            Debug.Log(message, gameObject);
    }
    
    /// <summary>
    /// Log a warning message.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="gameObject">Game object prefab (set to null for none).</param>
    public static void Warning(string message, UnityEngine.Object gameObject = null)
    {
        if(LogLevel <= Level.WARNING)
            Debug.LogWarning(message, gameObject);
    }
    
    /// <summary>
    /// Log an error message.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="gameObject">Game object prefab (set to null for none).</param>
    public static void Error(string message, UnityEngine.Object gameObject = null)
    {
        if(LogLevel <= Level.ERROR)
            Debug.LogError(message, gameObject);
    }
    
    /// <summary>
    /// Log the specified exception.
    /// </summary>
    /// <param name="e">Exception to log.</param>
    public static void Exception(System.Exception e)
    {
        if(LogLevel <= Level.ERROR)
            Debug.LogException(e );
    }
    
    /// <summary>
    /// Logging levels
    /// </summary>
    public enum Level 
    {
        INFO = 0,
        WARNING, 
        ERROR,
        NO_LOGGING,
    }
}
