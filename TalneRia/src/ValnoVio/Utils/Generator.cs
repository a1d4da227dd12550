/*
 * Builds numeric reference strings for companies and jobs from four parts: a payment type digit,
 * an entity digit, the current two-digit year and the uid left-padded with zeros. Both public
 * methods fix the type to regular payment and differ only in the entity digit.
 */
using System;

namespace ValnoVio.Utils
{
    internal class Generator
    {
        public enum PaymentType
        {
            NotRegularPayment = 0,
            RegularPayment = 1,
        }

        public enum PaymentEntity
        {
            Company = 0,
            Job = 1,
        }

        public static string GenerateCompanyVS(string uid)
        {
            return GeneratePrefix(type: PaymentType.RegularPayment, entity: PaymentEntity.Company, uid);
        }

        public static string GenerateJobVS(string uid)
        {
            return GeneratePrefix(type: PaymentType.RegularPayment, entity: PaymentEntity.Job, uid);
        }

        private static string GeneratePrefix(PaymentType type, PaymentEntity entity, string uid)
        {
            // For a job with uid "42" this gives "1", then "1", then the year digits, then
            // "000042". PadLeft never truncates, so a uid longer than six characters lengthens the
            // result.
            return ((int)type).ToString()
                + string.Format("{0}", (int)entity)
                + DateTime.Now.ToString("yy")
                + uid.PadLeft(6, '0');
        }
    }
}
