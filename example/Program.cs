/*
 * Runs the module once the way a host server would. It registers three users in a directory and
 * builds the manager on that directory. It then subscribes to both change events, fires a change
 * of the Client and Telephony sections for the sales branch, and prints alice's client
 * configuration. The handlers are attached before the fire call, because the manager raises events
 * only to the subscribers present when it fires.
 */
using CALBEREL.Atlas;
using CALBEREL.Atlas.ClientConfig;
using CALBEREL.Atlas.License;
using CALBEREL.Atlas.User;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Does the host server's part: fills the user directory, creates the manager with the host's
/// services, listens to its events, fires a change for a branch and prints a user's client
/// configuration.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        // All three users share group, so a config-group change would reach each of them, while
        // sales holds only alice and bob.
        ATGuid sales = new ATGuid(Guid.NewGuid()), support = new ATGuid(Guid.NewGuid()), group = new ATGuid(Guid.NewGuid());
        ATGuid alice = new ATGuid(Guid.NewGuid()), bob = new ATGuid(Guid.NewGuid()), carol = new ATGuid(Guid.NewGuid());
        var directory = new ATUserDirectory();
        directory.AddUser(alice, sales, group);
        directory.AddUser(bob, sales, group);
        directory.AddUser(carol, support, group);

        var manager = new ATCCSrvManager(directory, new ATLicenseService());
        manager.OnSectionChanged += (sender, e) => Console.WriteLine($"OnSectionChanged: user {e.Value.Item1}, sections {e.Value.Item2}");
        manager.OnSectionChangedForWebClients += (sender, e) =>
            Console.WriteLine($"OnSectionChangedForWebClients: all users {e.ChangedSectionsForAllUsers}, affected "
                + string.Join(", ", e.AffectedUsers.Select(u => $"{u.Key} {u.Value}")));

        Console.WriteLine($"Branch {sales}: alice {alice}, bob {bob}");
        // This prints two OnSectionChanged lines, alice then bob in the order they were added,
        // each with sections "Client, Telephony". It then prints one OnSectionChangedForWebClients
        // line that lists both users with "all users" None; carol, who is in support, is not
        // reached.
        manager.FireOnSectionChangedBranch(sales, CCServerSectionType.Client | CCServerSectionType.Telephony);

        var configuration = new Dictionary<string, string>();
        // No template values were written for alice in this run, so the printed configuration
        // comes from the template's own initial values; the extended settings in the returned
        // tuple are dropped here.
        manager.GetClientTemplateForUser(alice).clientTemplate.CopyToClientConfig(configuration);
        Console.WriteLine("Client configuration of alice:");
        foreach (var entry in configuration)
        {
            Console.WriteLine($"  {entry.Key} = {entry.Value}");
        }
    }
}
