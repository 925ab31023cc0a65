/*
 * Finds the user record whose first name contains "fast" in any letter case, and creates and saves
 * one with fixed details when none exists, so the caller gets back a User that is stored in the
 * given context.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Licensing.Shared.Data;
using Caltalix.Ucprobe.Licensing.Shared.Cryptography;

namespace Caltalix.Ucprobe.Licensing.Shared.DbUtil {
    public static class DatabaseProcedures {
        public static User GetFastspringUser(UcProbeEntities db) {
            // FirstOrDefault takes whichever match the query returns first. With several matching
            // users, the one chosen depends on database order, since no ordering is applied.
            User user = db.Users.Where(x => x.FirstName.ToLower().Contains("fast")).FirstOrDefault();
            if (user == null) {
                user = new User {
                    FirstName = "Fast",
                    LastName = "Spring",
                    Email = "fastspring@fastspring.com",
                    DateCreated = DateTime.Now.ToUniversalTime(),
                    IsAuthenticated = false,
                    LogInAttempts = 0,
                    Password = "PASSWORD_HASH_PLACEHOLDER",
                    UserType = 0,
                    DateAuthenticated = null};
                db.Users.Add(user);
                db.SaveChanges();
            }

            if (user == null)
                throw new Exception("Assertion failure: User should NOT be logically null at this point");

            return user;
        }
    }
}
