/*
 * Holds one user's policy settings, every one stored as a string, with defaults taken from the
 * constants on PDUser. All three constructors start from the same defaults: the parameterless one
 * sets them, and the other two chain to it before copying values in. The copy constructor replaces
 * every field from another instance. The dynamic constructor replaces only the fields whose
 * same-named call on the input returns true. A null source, or a partial one, therefore leaves the
 * default in every field it does not supply.
 */
using AD_Tool.ExportDB;

namespace AD_Tool.Config
{
    /// <summary>
    /// A new setting must be added in four places: the property, the default, the copy, and the
    /// dynamic read. A field missed in one of the copies silently keeps its default.
    /// </summary>
    public class UserPolicy
    {
        public string role { get; set; }
        public string workFlowAcknowledger { get; set; }
        public string statusLock { get; set; }
        public string useLang { get; set; }
        public string selectFolderCapacity { get; set; }
        /// <summary>
        /// Holds the amount as text, and its meaning depends on capacityUnit. For example, "0"
        /// together with MB is the default pair.
        /// </summary>
        public string capacity { get; set; } 
        public string capacityUnit { get; set; }
        public string pkiAuthentication { get; set; }
        public string pkiPasswordAuthentication { get; set; }
        public string useAccessKey { get; set; }
        public string useAccessKeySignature { get; set; }
        public string useAccessKeyPassword { get; set; }
        public string requiredAccessKeyDownloadPassword { get; set; }
        public string previewOnly { get; set; }
        public string mobileMailAttachmentAllowed { get; set; }
        public string mobileOpenOtherAllowed { get; set; }
        public string useSendbackKey { get; set; }
        public string useWorkFlow { get; set; }
        public string useDeviceWeb { get; set; }
        public string useDeviceIphone { get; set; }
        public string useDeviceIpad { get; set; }
        public string localMailType { get; set; }
        public string comment { get; set; }
        public string useDeviceAndroid { get; set; }
        public string useDeviceDTA { get; set; }
        public string mobileUploadToSharedFromOtherAllowed { get; set; }
        public string enableHomeFiletimeLimitPolicy { get; set; }

        /// <summary>
        /// Every other constructor chains here first, so these values are the baseline for any
        /// field that a source does not supply.
        /// </summary>
        public UserPolicy()
        {
            this.role = PDUser.Role.General;
            this.workFlowAcknowledger = PDUser.Select.Disable;
            this.statusLock = PDUser.Status.Using;
            this.useLang = PDUser.Lang.ja;
            this.selectFolderCapacity = PDUser.Select.Disable;
            // Only this field and comment take literal defaults. Every other field uses a PDUser
            // constant, so that constant defines the valid values for it.
            this.capacity = "0";
            this.capacityUnit = PDUser.CapacityUnit.MB;
            this.pkiAuthentication = PDUser.Select.Disable;
            this.pkiPasswordAuthentication = PDUser.Select.Disable;
            this.useAccessKey = PDUser.Select.Enable;
            this.useAccessKeySignature = PDUser.Select.Disable;
            this.useAccessKeyPassword = PDUser.Select.Disable;
            this.requiredAccessKeyDownloadPassword = PDUser.Select.Disable;
            this.previewOnly = PDUser.Select.Disable;
            this.mobileMailAttachmentAllowed = PDUser.Select.Enable;
            this.mobileOpenOtherAllowed = PDUser.Select.Enable;
            this.useSendbackKey = PDUser.Select.Enable;
            this.useWorkFlow = PDUser.Select.Disable;
            this.useDeviceWeb = PDUser.Select.Enable;
            this.useDeviceIphone = PDUser.Select.Enable;
            this.useDeviceIpad = PDUser.Select.Enable;
            this.localMailType = PDUser.MailType.Outlook;
            // Starts as an empty string rather than null, so reading it on a fresh instance never
            // yields null.
            this.comment = "";
            this.useDeviceAndroid = PDUser.Select.Enable;
            this.useDeviceDTA = PDUser.Select.Enable;
            this.mobileUploadToSharedFromOtherAllowed = PDUser.Select.Enable;
            this.enableHomeFiletimeLimitPolicy = PDUser.Select.Disable;
        }

        /// <summary>
        /// Every field is a string, and strings are immutable, so copying the references gives a
        /// copy that is independent of the source for each of these fields.
        /// </summary>
        public UserPolicy(UserPolicy userPolicy) : this()
        {
            // Because this() has already run, a null source returns an instance holding the
            // defaults instead of throwing.
            if(userPolicy == null) { return; }
            this.role = userPolicy.role;
            this.workFlowAcknowledger = userPolicy.workFlowAcknowledger;
            this.statusLock = userPolicy.statusLock;
            this.useLang = userPolicy.useLang;
            this.selectFolderCapacity = userPolicy.selectFolderCapacity;
            this.capacity = userPolicy.capacity;
            this.capacityUnit = userPolicy.capacityUnit;
            this.pkiAuthentication = userPolicy.pkiAuthentication;
            this.pkiPasswordAuthentication = userPolicy.pkiPasswordAuthentication;
            this.useAccessKey = userPolicy.useAccessKey;
            this.useAccessKeySignature = userPolicy.useAccessKeySignature;
            this.useAccessKeyPassword = userPolicy.useAccessKeyPassword;
            this.requiredAccessKeyDownloadPassword = userPolicy.requiredAccessKeyDownloadPassword;
            this.previewOnly = userPolicy.previewOnly;
            this.mobileMailAttachmentAllowed = userPolicy.mobileMailAttachmentAllowed;
            this.mobileOpenOtherAllowed = userPolicy.mobileOpenOtherAllowed;
            this.useSendbackKey = userPolicy.useSendbackKey;
            this.useWorkFlow = userPolicy.useWorkFlow;
            this.useDeviceWeb = userPolicy.useDeviceWeb;
            this.useDeviceIphone = userPolicy.useDeviceIphone;
            this.useDeviceIpad = userPolicy.useDeviceIpad;
            this.localMailType = userPolicy.localMailType;
            this.comment = userPolicy.comment;
            this.useDeviceAndroid = userPolicy.useDeviceAndroid;
            this.useDeviceDTA = userPolicy.useDeviceDTA;
            this.mobileUploadToSharedFromOtherAllowed = userPolicy.mobileUploadToSharedFromOtherAllowed;
            this.enableHomeFiletimeLimitPolicy = userPolicy.enableHomeFiletimeLimitPolicy;
        }

        /// <summary>
        /// Members are bound at run time, so a member the input cannot answer, or a value that will
        /// not convert to string, surfaces as a runtime exception rather than a compile error.
        /// </summary>
        public UserPolicy(dynamic json) : this()
        {
            // Returning here keeps every default, the same outcome as the copy constructor gets
            // from a null source.
            if(json == null) { return; }

            // Each line reads a field only when its test call returns true. For example, an input
            // that answers true only for role and capacity sets those two fields, and the other
            // twenty-five keep their defaults.
            if (json.role()) { this.role = json.role; }
            if (json.workFlowAcknowledger()) { this.workFlowAcknowledger = json.workFlowAcknowledger; }
            if (json.statusLock()) { this.statusLock = json.statusLock; }
            if (json.useLang()) { this.useLang = json.useLang; }
            if (json.selectFolderCapacity()) { this.selectFolderCapacity = json.selectFolderCapacity; }
            // The value is assigned into a string property, so it has to convert to string at run
            // time even when it is a number.
            if (json.capacity()) { this.capacity = json.capacity; }
            if (json.capacityUnit()) { this.capacityUnit = json.capacityUnit; }
            if (json.pkiAuthentication()) { this.pkiAuthentication = json.pkiAuthentication; }
            if (json.pkiPasswordAuthentication()) { this.pkiPasswordAuthentication = json.pkiPasswordAuthentication; }
            if (json.useAccessKey()) { this.useAccessKey = json.useAccessKey; }
            if (json.useAccessKeySignature()) { this.useAccessKeySignature = json.useAccessKeySignature; }
            if (json.useAccessKeyPassword()) { this.useAccessKeyPassword = json.useAccessKeyPassword; }
            if (json.requiredAccessKeyDownloadPassword()) { this.requiredAccessKeyDownloadPassword = json.requiredAccessKeyDownloadPassword; }
            if (json.previewOnly()) { this.previewOnly = json.previewOnly; }
            if (json.mobileMailAttachmentAllowed()) { this.mobileMailAttachmentAllowed = json.mobileMailAttachmentAllowed; }
            if (json.mobileOpenOtherAllowed()) { this.mobileOpenOtherAllowed = json.mobileOpenOtherAllowed; }
            if (json.useSendbackKey()) { this.useSendbackKey = json.useSendbackKey; }
            if (json.useWorkFlow()) { this.useWorkFlow = json.useWorkFlow; }
            if (json.useDeviceWeb()) { this.useDeviceWeb = json.useDeviceWeb; }
            if (json.useDeviceIphone()) { this.useDeviceIphone = json.useDeviceIphone; }
            if (json.useDeviceIpad()) { this.useDeviceIpad = json.useDeviceIpad; }
            if (json.localMailType()) { this.localMailType = json.localMailType; }
            // When the input has no comment, the empty-string default from the parameterless
            // constructor remains.
            if (json.comment()) { this.comment = json.comment; }
            if (json.useDeviceAndroid()) { this.useDeviceAndroid = json.useDeviceAndroid; }
            if (json.useDeviceDTA()) { this.useDeviceDTA = json.useDeviceDTA; }
            if (json.mobileUploadToSharedFromOtherAllowed()) { this.mobileUploadToSharedFromOtherAllowed = json.mobileUploadToSharedFromOtherAllowed; }
            // This is the last field read. Any field added to the class needs a matching line
            // here, or it will always keep its default when built from this kind of input.
            if (json.enableHomeFiletimeLimitPolicy()) { this.enableHomeFiletimeLimitPolicy = json.enableHomeFiletimeLimitPolicy; }
        }
    }
}
