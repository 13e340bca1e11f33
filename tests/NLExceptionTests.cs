/*
 * Checks the messages of the service's exception types and their trip through a WCF fault.
 * ThroughFault plays both sides of that trip by reflection: the internal error handler turns an
 * exception into a fault message, and the fault's detail, read back as the internal contract type,
 * rebuilds an exception.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using NetLimiter.Service;
using NetLimiter.Service.Notifications;
using Xunit;

public class NLExceptionTests
{
    // The handler and the fault contract are internal: reached the way WCF reaches them.
    static Exception ThroughFault(Exception error)
    {
        var asm = typeof(NLException).Assembly;
        // The true argument lets Activator use a non-public constructor.
        var handler = (IErrorHandler)Activator.CreateInstance(asm.GetType("NetLimiter.Service.NLWcfErrHandler"), true);
        var contractType = asm.GetType("NetLimiter.Service.NLFaultContract");
        Message msg = null;
        // ProvideFault fills msg by reference, starting from null as it would inside a real
        // handler call.
        handler.ProvideFault(error, MessageVersion.Soap12WSAddressing10, ref msg);

        // int.MaxValue lifts the buffer limit so that a large detail is read whole.
        var fault = MessageFault.CreateFault(msg, int.MaxValue);
        // GetDetail<T> is generic, so it is bound to the contract type at run time through
        // MakeGenericMethod.
        var contract = typeof(MessageFault).GetMethod("GetDetail", Type.EmptyTypes).MakeGenericMethod(contractType).Invoke(fault, null);
        return (Exception)contractType.GetMethod("ToException").Invoke(contract, null);
    }

    /// <summary>
    /// Has neither the serialization attribute nor a serialization constructor, so the fault
    /// contract cannot carry it.
    /// </summary>
    class NotSerializableException : Exception
    {
        public NotSerializableException() : base("no bytes") { }
    }

    [Fact]
    public void ExceptionsCarryTheLanguageTexts()
    {
        Assert.Equal("Failed to save Filter: a filter with the specified GUID has not been found.",
            new FilterNotFoundException("f1").Message);
        var rule = new FwRule(RuleDir.Out, FwAction.Deny);
        Assert.Equal("Current Rule revision is out of date, upadte the Rule from the current revision.",
            new RuleRevisionException(rule).Message);
        Assert.Equal("Rule with guid " + rule.Id + " not found while updating the Rule home limit.",
            new RuleNotFoundException(rule.Id).Message);
    }

    [Fact]
    public void ExpiredExceptionPicksTestingOrTrialText()
    {
        // A testing license and a default one select different texts; only the start is compared
        // because more text follows the newline.
        Assert.StartsWith("Testing period is over.\n", new ExpiredException(new NLLicense { IsTestingVersion = true }).Message);
        Assert.StartsWith("Trial period is over.\n", new ExpiredException(new NLLicense()).Message);
    }

    [Fact]
    public void FaultRebuildsTheThrownException()
    {
        Exception thrown;
        // Throwing and catching gives the exception a stack trace, as one thrown by the service
        // would have.
        try { throw new FilterNotFoundException("f1"); }
        catch (Exception ex) { thrown = ex; }

        var rebuilt = ThroughFault(thrown);

        Assert.IsType<FilterNotFoundException>(rebuilt);
        Assert.Equal(thrown.Message, rebuilt.Message);
    }

    [Fact]
    public void UnserializableExceptionGivesAGenericOne()
    {
        var rebuilt = ThroughFault(new NotSerializableException());

        Assert.IsType<NLException>(rebuilt);
        // Instead of the original type, a plain NLException with a fixed text comes back.
        Assert.Equal("Failed to process the exception", rebuilt.Message);
    }

    [Fact]
    public void FindIgnoresCaseAndGivesNullForUnknownIds()
    {
        // The id is passed in upper case and still has to return the same instance.
        Assert.Same(KnownNotification.LicenseExpiration, KnownNotification.Find("NOTIFID-LIC-EXPIRATION"));
        Assert.Equal(5, KnownNotification.All.Count);
        Assert.Null(KnownNotification.Find("notifid-unknown"));
    }
}
