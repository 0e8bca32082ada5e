/*
 * Message-only exception that ObjectValidator throws when its constraint provider is missing.
 */
namespace ValvoTix.EcoExtensions.WinForm
{
    using System;

    public class ObjectValidatorException : Exception
    {
        public ObjectValidatorException(String message) : base(message) { }
    }
}
