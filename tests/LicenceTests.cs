/*
 * xUnit tests of the licence code. They check Encryptor's round trip and repeatability, a fresh
 * product's evaluation state, the elapsed days counted from a stored install date, and the refusal
 * of a malformed serial number and an unknown activation code. xUnit builds a new instance of the
 * class for each test, so TestRegistry.NewProduct runs before every one.
 */
using System;
using System.Security.Cryptography;
using CymeTro.ControlCentre;
using Xunit;

namespace CymeTro.Tests
{
    public class LicenceTests
    {
        public LicenceTests()
        {
            TestRegistry.NewProduct();
        }

        [Fact]
        public void EncryptorRoundTripsTheSameCiphertextAndRefusesAnotherKey()
        {
            string date = DateTime.Today.ToString();
            string cipher = Encryptor.Encrypt(date, "KEY");

            Assert.Equal(date, Encryptor.Decrypt(cipher, "KEY"));
            // The same text and key must give the same ciphertext a second time.
            Assert.Equal(cipher, Encryptor.Encrypt(date, "KEY"));
            Assert.NotEqual(cipher, Encryptor.Encrypt(date, "OTHER"));
            Assert.Throws<CryptographicException>(() => Encryptor.Decrypt(cipher, "OTHER"));
            Assert.Throws<FormatException>(() => Encryptor.Decrypt("not a ciphertext", "KEY"));
            // ThrowsAny also accepts subclasses of ArgumentException, such as
            // ArgumentNullException.
            Assert.ThrowsAny<ArgumentException>(() => Encryptor.Encrypt(date, null));
        }

        [Fact]
        public void FreshProductEvaluatesFromDayZero()
        {
            Registration lRegistration = TestRegistry.NewRegistration();

            Assert.Equal(RegConst.REG_STATUS_EVALUATE, lRegistration.ValidityCheck());
            Assert.Equal(0, lRegistration.BBGetElapsedDays);
        }

        [Fact]
        public void ElapsedDaysCountFromTheStoredInstallDate()
        {
            // The test expects the stored date to give exactly 9 elapsed days.
            TestRegistry.StoreInstallDate(9);

            Assert.Equal(9, TestRegistry.NewRegistration().BBGetElapsedDays);
        }

        [Fact]
        public void MalformedSerialNumberAndUnknownActivationCodeAreRefused()
        {
            Registration lRegistration = TestRegistry.NewRegistration();

            Assert.False(lRegistration.ValidateSerialNumber("ABCDE-12345"));
            Assert.False(lRegistration.ValidateSerialNumber(""));
            Assert.False(lRegistration.ValidatedActivationCode("AAAAAAAAAAAAAAAAAAAAAA=="));
            Assert.False(lRegistration.ValidatedActivationCode("not a code"));
        }
    }
}
