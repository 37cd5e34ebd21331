-- The library database: the tables and views the OLE DB repositories read and write, for the
-- OleDb stand-in (stubs/OleDb), which runs on SQLite. Made with
--   sqlite3 Zaldevex.mdb < Schema.sql
-- Column types stand for the Access types the code reads back: INTEGER a Long (Int32; an
-- INTEGER PRIMARY KEY is an AutoNumber), SMALLINT an Integer (Int16), BIT a Yes/No, DATETIME a
-- Date/Time, CURRENCY a Currency, TEXT a Text or Memo, which compares without case.
-- Where the code names one table in two spellings of its columns, the second spelling is a
-- generated column over the first; where it names one set of data under two names, the second
-- is a view.

CREATE TABLE activityhistory (
    HistoryId INTEGER PRIMARY KEY,
    HistoryDate DATETIME NOT NULL,
    Description TEXT COLLATE NOCASE,
    TableName TEXT COLLATE NOCASE,
    Operation TEXT COLLATE NOCASE,
    KeyValues TEXT COLLATE NOCASE,
    Gdpr BIT NOT NULL DEFAULT 0,
    CreatedBy TEXT COLLATE NOCASE
);

CREATE TABLE appconfig (
    LibraryCode TEXT COLLATE NOCASE PRIMARY KEY,
    AbOnlineUserId TEXT COLLATE NOCASE,
    AbOnlinePassword TEXT COLLATE NOCASE,
    BarcodeMaxLen INTEGER NOT NULL DEFAULT 0,
    BarcodeAllowAlpha BIT NOT NULL DEFAULT 0,
    BarcodeZerosLen INTEGER NOT NULL DEFAULT 0,
    BarcodeEditMask TEXT COLLATE NOCASE,
    DefaultLibraryCode TEXT COLLATE NOCASE,
    DefaultLocnCode TEXT COLLATE NOCASE,
    DefaultCatStsCode TEXT COLLATE NOCASE,
    DefaultMediaCode TEXT COLLATE NOCASE,
    DefaultFormatCode TEXT COLLATE NOCASE,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE BACKUP_LOG (
    BA_ID INTEGER PRIMARY KEY,
    [DATE] DATETIME NOT NULL,
    [TYPE] TEXT COLLATE NOCASE NOT NULL,
    [ACTION] TEXT COLLATE NOCASE,
    USER_ID TEXT COLLATE NOCASE,
    COMMENTS TEXT COLLATE NOCASE,
    FILE_NAME TEXT COLLATE NOCASE,
    RESULT TEXT COLLATE NOCASE
);

CREATE TABLE BACKUP_HISTORY (
    BH_ID INTEGER PRIMARY KEY,
    BA_ID INTEGER,
    NOTES TEXT COLLATE NOCASE NOT NULL DEFAULT ''
);

CREATE TABLE Bd_CatalogueStatus (
    CatStsCode TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT COLLATE NOCASE,
    SearchInd BIT NOT NULL DEFAULT 0,
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE Bd_Class (
    ClsCode TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT COLLATE NOCASE,
    BooksAllowed INTEGER,
    ReservationsAllowed INTEGER,
    RenewalsAllowed INTEGER,
    LossesAllowed INTEGER,
    YearCode TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    ClsCodeNextYear TEXT COLLATE NOCASE,
    DeletedInd BIT NOT NULL DEFAULT 0,
    BarcodesNeedPrinting BIT NOT NULL DEFAULT 0,
    SortOrder SMALLINT,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- Also read as BD_COLOUR (COLOUR_CODE, COLOUR_NO).
CREATE TABLE Bd_Colour (
    ColourCode TEXT COLLATE NOCASE PRIMARY KEY,
    ColourNo INTEGER NOT NULL DEFAULT 0,
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE,
    COLOUR_CODE TEXT COLLATE NOCASE GENERATED ALWAYS AS (ColourCode),
    COLOUR_NO INTEGER GENERATED ALWAYS AS (ColourNo)
);

-- OpenedInd marks the bands the library map shows; nothing writes it, so (a guess) every band is.
CREATE TABLE Bd_DeweyColour (
    ColourId INTEGER PRIMARY KEY,
    DeweyNoFrom TEXT COLLATE NOCASE NOT NULL,
    DeweyNoTo TEXT COLLATE NOCASE NOT NULL,
    Description TEXT COLLATE NOCASE,
    ColourCode TEXT COLLATE NOCASE NOT NULL,
    LabelColourCode TEXT COLLATE NOCASE NOT NULL,
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    OpenedInd BIT NOT NULL DEFAULT 1,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE VIEW BD_DEWEY_COLOUR AS
SELECT ColourId AS COLOUR_ID, DeweyNoFrom AS DEWEY_NO_FROM, DeweyNoTo AS DEWEY_NO_TO, Description AS DESCRIPTION,
    ColourCode AS COLOUR_CODE, LabelColourCode AS LABEL_COLOUR_CODE, SortOrder AS SORT_ORDER, DeletedInd AS DELETED_IND,
    DateCreated AS DATE_CREATED, CreatedBy AS CREATED_BY, LastUpdated AS LAST_UPDATED, UpdatedBy AS UPDATED_BY,
    OpenedInd
FROM Bd_DeweyColour;

CREATE TABLE BD_GENDER (
    GENDER TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_MEDIA (
    MEDIA_CODE TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_FORMAT (
    MEDIA_CODE TEXT COLLATE NOCASE NOT NULL,
    FORMAT_CODE TEXT COLLATE NOCASE NOT NULL,
    DESCRIPTION TEXT COLLATE NOCASE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE,
    PRIMARY KEY (MEDIA_CODE, FORMAT_CODE)
);

CREATE TABLE ABRA_BD_FILTER_WORD (
    WORD TEXT COLLATE NOCASE PRIMARY KEY,
    TITLE_IND BIT NOT NULL DEFAULT 0,
    KEYWORD_IND BIT NOT NULL DEFAULT 0,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

-- The libraries; also read as library (lib_code, lib_desc).
CREATE TABLE ABRA_BD_LIBRARY (
    LIBRARY_CODE TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_PAYMENT_TYPE (
    PAYMENT_TYPE TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_READING_LEVEL (
    LEVEL_NO TEXT COLLATE NOCASE PRIMARY KEY,
    LEVEL_NAME TEXT COLLATE NOCASE,
    YEAR_CODE TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    COLOUR INTEGER NOT NULL DEFAULT 0,
    SORT_ORDER INTEGER,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_STANDARD_LETTER (
    LET_CODE TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE,
    PARAGRAPH TEXT COLLATE NOCASE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE ABRA_BD_YEAR (
    YEAR_CODE TEXT COLLATE NOCASE PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE,
    YEAR_CODE_NEXT TEXT COLLATE NOCASE,
    YEAR_NO SMALLINT,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE TABLE RefBook (
    Isbn TEXT COLLATE NOCASE PRIMARY KEY,
    Title TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    Author TEXT COLLATE NOCASE,
    Illustrator TEXT COLLATE NOCASE,
    SchemeCode TEXT COLLATE NOCASE,
    MediaCode TEXT COLLATE NOCASE,
    FormatCode TEXT COLLATE NOCASE,
    PublicationYear SMALLINT,
    Price CURRENCY,
    LevelNumber TEXT COLLATE NOCASE,
    Notes TEXT COLLATE NOCASE,
    Isbn10 TEXT COLLATE NOCASE,
    PublisherName TEXT COLLATE NOCASE,
    SubjectDescription TEXT COLLATE NOCASE,
    ClassCode TEXT COLLATE NOCASE,
    SeriesDescription TEXT COLLATE NOCASE,
    YearNoMinAllowed SMALLINT,
    SubjectDescription2 TEXT COLLATE NOCASE,
    ClassCode2 TEXT COLLATE NOCASE,
    AccelReaderRef TEXT COLLATE NOCASE,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- A copy of a book, by barcode. Also read with the ISBN-level columns of the add-books screen
-- (IsbnCode, FormatCode, ..., ClassCode) and as Catalogue (ClassCode, Barcode).
CREATE TABLE catalogue (
    barcode TEXT COLLATE NOCASE PRIMARY KEY,
    isbn TEXT COLLATE NOCASE NOT NULL,
    lib_code TEXT COLLATE NOCASE,
    locn_code TEXT COLLATE NOCASE,
    cat_sts_code TEXT COLLATE NOCASE NOT NULL,
    reference_ind BIT NOT NULL DEFAULT 0,
    source_library TEXT COLLATE NOCASE,
    date_created DATETIME,
    created_by TEXT COLLATE NOCASE,
    last_updated DATETIME,
    updated_by TEXT COLLATE NOCASE,
    FormatCode TEXT COLLATE NOCASE,
    PublisherName TEXT COLLATE NOCASE,
    PublicationYear SMALLINT,
    Price CURRENCY,
    LevelNo TEXT COLLATE NOCASE,
    YearNoMinAllowed SMALLINT,
    SeriesDesc TEXT COLLATE NOCASE,
    FictionInd BIT NOT NULL DEFAULT 0,
    ClassCode TEXT COLLATE NOCASE,
    SubjDescription TEXT COLLATE NOCASE,
    IsbnCode TEXT COLLATE NOCASE GENERATED ALWAYS AS (isbn),
    ReferenceInd BIT GENERATED ALWAYS AS (reference_ind)
);

CREATE VIEW BarCode AS SELECT isbn AS Isbn, barcode AS Barcode FROM catalogue;

CREATE TABLE catalogue_spine_label (
    cat_spine_label_id INTEGER PRIMARY KEY,
    barcode TEXT COLLATE NOCASE NOT NULL,
    class_code_original TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    author_original TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    other_isbn10 TEXT COLLATE NOCASE,
    other_isbn13 TEXT COLLATE NOCASE,
    other_lccn TEXT COLLATE NOCASE,
    other_olid TEXT COLLATE NOCASE,
    other_oclc TEXT COLLATE NOCASE,
    date_printed DATETIME,
    printed_by TEXT COLLATE NOCASE,
    last_updated DATETIME NOT NULL,
    updated_by TEXT COLLATE NOCASE NOT NULL
);

CREATE TABLE catalogue_tag (
    barcode TEXT COLLATE NOCASE NOT NULL,
    tag_code TEXT COLLATE NOCASE NOT NULL,
    date_created DATETIME NOT NULL,
    created_by TEXT COLLATE NOCASE NOT NULL,
    PRIMARY KEY (barcode, tag_code)
);

-- Also read as tag (tag_code, tag_desc, isbn_level_ind).
CREATE TABLE Tag (
    TagCode TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT COLLATE NOCASE,
    isbn_level_ind BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE,
    tag_code TEXT COLLATE NOCASE GENERATED ALWAYS AS (TagCode),
    tag_desc TEXT COLLATE NOCASE GENERATED ALWAYS AS (Description)
);

-- The catalogue's lookups under the names CatalogueRepository joins.
CREATE VIEW isbn AS
SELECT Isbn AS isbn, Author AS author, Title AS title, NULL AS height, NULL AS width, NULL AS page_count,
    PublicationYear AS date_published, NULL AS age_group_code, NULL AS language_code, NULL AS ol_key, NULL AS image_url
FROM RefBook;

CREATE VIEW library AS SELECT LIBRARY_CODE AS lib_code, DESCRIPTION AS lib_desc FROM ABRA_BD_LIBRARY;

CREATE VIEW library_location AS
SELECT library_code AS lib_code, locn_code, description AS locn_desc FROM t_is_location;

CREATE VIEW catalogue_status AS
SELECT CatStsCode AS cat_sts_code, Description AS cat_sts_desc, SearchInd AS available_ind FROM Bd_CatalogueStatus;

-- The school classes with their year, as the loan summaries read them; the catalogue also looks
-- a Dewey class up here (class_code, ...), which no school class has.
CREATE VIEW Class AS
SELECT c.ClsCode, c.Description, c.SortOrder, y.YEAR_NO AS [Year], NULL AS class_code, NULL AS full_description,
    0 AS reference_class_ind
FROM Bd_Class c
    LEFT JOIN ABRA_BD_YEAR y ON y.YEAR_CODE = c.YearCode;

CREATE TABLE CheckListRepeatPeriod (
    RepeatPeriodCode TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT COLLATE NOCASE,
    DaysToAdd INTEGER NOT NULL DEFAULT 0,
    MonthsToAdd INTEGER NOT NULL DEFAULT 0,
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE NOT NULL,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE tblCheckListTask (
    CheckListTaskId INTEGER PRIMARY KEY,
    Description TEXT COLLATE NOCASE,
    FormName TEXT COLLATE NOCASE,
    Role TEXT COLLATE NOCASE,
    RepeatPeriodCode TEXT COLLATE NOCASE,
    Gdpr BIT NOT NULL DEFAULT 0,
    Complete BIT NOT NULL DEFAULT 0,
    DueDate DATETIME,
    ActionedDate DATETIME,
    ActionedBy TEXT COLLATE NOCASE,
    LastActionedDate DATETIME,
    OriginalTaskId INTEGER,
    KeyValue TEXT COLLATE NOCASE,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE NOT NULL,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE UserExtra (
    username TEXT COLLATE NOCASE PRIMARY KEY,
    EmailAddress TEXT COLLATE NOCASE,
    ClsCodeDefault TEXT COLLATE NOCASE
);

CREATE VIEW vwUser AS SELECT username AS UserName, username AS ActionedName FROM UserExtra;

CREATE TABLE tblHoliday (
    HolidayId INTEGER PRIMARY KEY,
    Description TEXT COLLATE NOCASE NOT NULL,
    DateFrom DATETIME NOT NULL,
    DateTo DATETIME NOT NULL,
    BeforeAfter TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE SchoolTerm (
    SchoolTermId INTEGER PRIMARY KEY,
    Description TEXT COLLATE NOCASE NOT NULL,
    DateFrom DATETIME NOT NULL,
    DateTo DATETIME NOT NULL,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE t_is_location (
    library_code TEXT COLLATE NOCASE NOT NULL,
    locn_code TEXT COLLATE NOCASE NOT NULL,
    description TEXT COLLATE NOCASE,
    location_description TEXT COLLATE NOCASE,
    sort_order SMALLINT,
    deleted_ind BIT NOT NULL DEFAULT 0,
    datecreated DATETIME,
    created_by TEXT COLLATE NOCASE,
    last_updated DATETIME,
    updated_by TEXT COLLATE NOCASE,
    PRIMARY KEY (library_code, locn_code)
);

CREATE TABLE RefPublisher (
    Name TEXT COLLATE NOCASE PRIMARY KEY,
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE REF_SERIES (
    SERIES_ID INTEGER PRIMARY KEY,
    DESCRIPTION TEXT COLLATE NOCASE NOT NULL UNIQUE,
    SORT_ORDER SMALLINT,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

CREATE VIEW RefSeries AS SELECT DESCRIPTION AS Description FROM REF_SERIES;

CREATE TRIGGER RefSeries_Delete INSTEAD OF DELETE ON RefSeries
BEGIN
    DELETE FROM REF_SERIES WHERE DESCRIPTION = OLD.Description;
END;

CREATE TABLE REF_SUBJECT (
    CLASS_CODE TEXT COLLATE NOCASE NOT NULL,
    SUBJECT_DESCRIPTION TEXT COLLATE NOCASE NOT NULL,
    FICTION_IND BIT NOT NULL DEFAULT 0,
    SORT_ORDER INTEGER,
    DELETED_IND BIT NOT NULL DEFAULT 0,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE,
    PRIMARY KEY (CLASS_CODE, SUBJECT_DESCRIPTION)
);

CREATE TABLE refScheme (
    SchemeCode TEXT COLLATE NOCASE PRIMARY KEY,
    Description TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    SortOrder SMALLINT,
    DeletedInd BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE RefBookTag (
    Isbn TEXT COLLATE NOCASE NOT NULL,
    Tag TEXT COLLATE NOCASE NOT NULL,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE NOT NULL,
    PRIMARY KEY (Isbn, Tag)
);

-- A book's own tags, which the tag lists read as catalogue_isbn_tag.
CREATE VIEW catalogue_isbn_tag AS
SELECT Isbn AS isbn, Tag AS tag_code, DateCreated AS date_created, CreatedBy AS created_by FROM RefBookTag;

CREATE TABLE refKeyword (
    Isbn TEXT COLLATE NOCASE NOT NULL,
    Keyword TEXT COLLATE NOCASE NOT NULL,
    Source TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE,
    PRIMARY KEY (Isbn, Keyword)
);

CREATE VIEW vwKeywordUnique AS SELECT DISTINCT Keyword FROM refKeyword;

CREATE TABLE CAT_AUTHORITY (
    HEADING TEXT COLLATE NOCASE NOT NULL
);

CREATE TABLE tblTitleMetadata (
    ILLUSTRATOR TEXT COLLATE NOCASE NOT NULL
);

CREATE TABLE RESERVATION (
    RESERVATION_ID INTEGER PRIMARY KEY,
    TRN_ID INTEGER,
    ISBN TEXT COLLATE NOCASE NOT NULL,
    ASSET_NBR TEXT COLLATE NOCASE,
    CLASS_CODE TEXT COLLATE NOCASE,
    SUBJ_DESCRIPTION TEXT COLLATE NOCASE,
    PERSON_ID INTEGER,
    RESERVE_STARTDATE DATETIME NOT NULL,
    DATE_CREATED DATETIME,
    CREATED_BY TEXT COLLATE NOCASE,
    LAST_UPDATED DATETIME,
    UPDATED_BY TEXT COLLATE NOCASE
);

-- A reservation is of a book; the copy (ASSET_NBR) and the book's subject it is listed under are
-- the book's first copy and its subject unless given.
CREATE TRIGGER RESERVATION_Book AFTER INSERT ON RESERVATION
BEGIN
    UPDATE RESERVATION SET
        ASSET_NBR = COALESCE(NEW.ASSET_NBR, (SELECT MIN(barcode) FROM catalogue WHERE isbn = NEW.ISBN)),
        CLASS_CODE = COALESCE(NEW.CLASS_CODE, (SELECT ClassCode FROM RefBook WHERE Isbn = NEW.ISBN)),
        SUBJ_DESCRIPTION = COALESCE(NEW.SUBJ_DESCRIPTION, (SELECT SubjectDescription FROM RefBook WHERE Isbn = NEW.ISBN))
    WHERE RESERVATION_ID = NEW.RESERVATION_ID;
END;

-- The borrowers, books, copies and loans under the names the reservation view joins.
CREATE VIEW PER_PERSON AS
SELECT p.PersonId AS PERSON_ID, COALESCE(p.FirstNames, '') AS FIRST_NAMES, p.Surname AS SURNAME, p.ClsCode AS CLS_CODE,
    cls.Description AS CLS_DESCRIPTION
FROM People p
    LEFT JOIN Bd_Class cls ON cls.ClsCode = p.ClsCode;

CREATE VIEW BIB_ITEM AS
SELECT c.isbn AS REF_ISBN, c.barcode AS ASSET_NBR, c.barcode AS BARCODE,
    EXISTS (SELECT 1 FROM tblTrans t WHERE t.Barcode = c.barcode AND t.Damaged = 1) AS DAMAGE_IND
FROM catalogue c;

CREATE VIEW dbo_BIB_TITLE AS
SELECT Isbn AS REF_ISBN, Title AS TITLE, COALESCE(Author, '') AS AUTHOR, SeriesDescription AS SERIES_DESCRIPTION FROM RefBook;

CREATE VIEW TRN_TRANSACTION AS
SELECT r.TRN_ID, r.RESERVATION_ID, t.DueDate AS DUE_DATE
FROM RESERVATION r
    INNER JOIN tblTrans t ON t.TRAN_ID = r.TRN_ID;

CREATE TABLE Reviews (
    ReviewId INTEGER PRIMARY KEY,
    Isbn TEXT COLLATE NOCASE NOT NULL,
    PersonId INTEGER,
    BorrowerName TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    ClsCode TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    ClsDescription TEXT COLLATE NOCASE,
    YearCode TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    Comments TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    Submitted BIT NOT NULL DEFAULT 0,
    ReviewComments TEXT COLLATE NOCASE,
    Approved BIT NOT NULL DEFAULT 0,
    ApprovedBy TEXT COLLATE NOCASE,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- The books, copies, borrowers and loans under the names the review reports join.
CREATE VIEW BibInformation AS
SELECT Isbn, Title, COALESCE(Author, '') AS Author, COALESCE(SubjectDescription, '') AS SubjDescription FROM RefBook;

CREATE VIEW CopyInformation AS SELECT barcode AS BarCode FROM catalogue;

CREATE VIEW NameInformation AS SELECT PersonId FROM People;

CREATE VIEW Loans AS
SELECT t.PERSON_ID AS PersonId, c.isbn AS Isbn, t.Barcode AS BarCode
FROM tblTrans t
    INNER JOIN catalogue c ON c.barcode = t.Barcode;

-- Catalogue rows read from another library system, checked before they are added.
CREATE TABLE SchoolLibraryCatalogueImport (
    SlciId INTEGER PRIMARY KEY,
    Isbn TEXT COLLATE NOCASE NOT NULL,
    Barcode TEXT COLLATE NOCASE NOT NULL,
    Title TEXT COLLATE NOCASE,
    Author TEXT COLLATE NOCASE,
    ClassCode TEXT COLLATE NOCASE,
    SubjectDescription TEXT COLLATE NOCASE,
    FictionInd BIT NOT NULL DEFAULT 0,
    FormatCode TEXT COLLATE NOCASE,
    MediaCode TEXT COLLATE NOCASE,
    SchemeCode TEXT COLLATE NOCASE,
    SeriesDescription TEXT COLLATE NOCASE,
    LevelNo TEXT COLLATE NOCASE,
    PublisherName TEXT COLLATE NOCASE,
    PublicationYear INTEGER,
    Price CURRENCY,
    SourceLibrary TEXT COLLATE NOCASE,
    CatStsCode TEXT COLLATE NOCASE,
    LibraryCode TEXT COLLATE NOCASE,
    LocnCode TEXT COLLATE NOCASE,
    ReferenceInd BIT NOT NULL DEFAULT 0,
    YearNoMinAllowed SMALLINT,
    Notes TEXT COLLATE NOCASE,
    ImportMessage TEXT COLLATE NOCASE,
    ImportDetailedMessage TEXT COLLATE NOCASE,
    SourceLibraryBookRecord TEXT COLLATE NOCASE,
    OkToProcess BIT NOT NULL DEFAULT 0
);

CREATE TABLE SchoolBarcodePrints (
    SbpId INTEGER PRIMARY KEY,
    BarcodeFrom TEXT COLLATE NOCASE NOT NULL,
    BarcodeTo TEXT COLLATE NOCASE NOT NULL,
    DatePrinted DATETIME NOT NULL,
    PrintedBy TEXT COLLATE NOCASE NOT NULL
);

-- Each location counted is its own stock-take (ST_ID).
CREATE TABLE StockTakeLocation (
    STL_ID INTEGER PRIMARY KEY,
    LibraryCode TEXT COLLATE NOCASE NOT NULL,
    LocnCode TEXT COLLATE NOCASE NOT NULL,
    ProcessedInd BIT NOT NULL DEFAULT 0,
    Notes TEXT COLLATE NOCASE,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE NOT NULL,
    DateCompleted DATETIME,
    CompletedBy TEXT COLLATE NOCASE,
    ST_ID INTEGER GENERATED ALWAYS AS (STL_ID)
);

CREATE TABLE StockTakeInput (
    STI_ID INTEGER PRIMARY KEY,
    STL_ID INTEGER NOT NULL,
    Barcode TEXT COLLATE NOCASE NOT NULL,
    Notes TEXT COLLATE NOCASE,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE NOT NULL,
    DateCompleted DATETIME,
    CompletedBy TEXT COLLATE NOCASE
);

-- The stock each stock-take knows, by barcode: every copy with its book and status.
CREATE VIEW IntlStockTake AS
SELECT stl.ST_ID, c.barcode AS Item_Barcode, c.isbn AS Isbn, b.Title, b.Author, c.cat_sts_code AS CatStsCode
FROM StockTakeLocation stl
    CROSS JOIN catalogue c
    LEFT JOIN RefBook b ON b.Isbn = c.isbn;

-- The copies of a location that its stock-take has not scanned.
CREATE VIEW StockMissingView AS
SELECT stl.STL_ID AS StlId, stl.LibraryCode, stl.LocnCode, stl.ProcessedInd, stl.Notes, c.barcode AS Barcode,
    c.isbn AS Isbn, b.Author, b.Title, c.cat_sts_code AS CatStsCode
FROM StockTakeLocation stl
    INNER JOIN catalogue c ON c.lib_code = stl.LibraryCode AND c.locn_code = stl.LocnCode
    LEFT JOIN RefBook b ON b.Isbn = c.isbn
WHERE NOT EXISTS (SELECT 1 FROM StockTakeInput sti WHERE sti.STL_ID = stl.STL_ID AND sti.Barcode = c.barcode);

CREATE TABLE SysConfig (
    chCode TEXT COLLATE NOCASE PRIMARY KEY,
    chValue TEXT COLLATE NOCASE NOT NULL DEFAULT ''
);

-- The steps the database update modules log, each with the version it belongs to.
CREATE TABLE DatabaseUpdateLog (
    Description TEXT COLLATE NOCASE,
    DatabaseVersion TEXT COLLATE NOCASE
);

CREATE TABLE TransNote (
    TRN_NOTE_ID INTEGER PRIMARY KEY,
    TRN_ID INTEGER NOT NULL,
    TRN_NA_TYPE TEXT COLLATE NOCASE NOT NULL,
    TRN_NOTES TEXT COLLATE NOCASE,
    TRN_DATE_CREATED DATETIME,
    TRN_CREATED_BY TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- A loan: the copy's barcode, the borrower and the borrower's class and year at the time.
CREATE TABLE tblTrans (
    TRAN_ID INTEGER PRIMARY KEY,
    Barcode TEXT COLLATE NOCASE NOT NULL,
    PERSON_ID INTEGER,
    FIRST_NAMES TEXT COLLATE NOCASE,
    SURNAME TEXT COLLATE NOCASE,
    CLAS_CODE TEXT COLLATE NOCASE,
    YEAR_CODE TEXT COLLATE NOCASE,
    YEAR_NO SMALLINT,
    GENDER TEXT COLLATE NOCASE,
    DateBorrowed DATETIME NOT NULL,
    DueDate DATETIME NOT NULL,
    DateReturned DATETIME,
    ReturnedBy TEXT COLLATE NOCASE,
    DateLost DATETIME,
    LossRecordedBy TEXT COLLATE NOCASE,
    Damaged BIT NOT NULL DEFAULT 0,
    DamageRecordedBy TEXT COLLATE NOCASE,
    DamageDateEntered DATETIME,
    DamagedRepairable BIT,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE tblRenewals (
    TrnRenewalId INTEGER PRIMARY KEY,
    TrnId INTEGER NOT NULL,
    DateBorrowed DATETIME NOT NULL,
    DueDate DATETIME NOT NULL,
    DateReturned DATETIME,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- The loans, copies, borrowers and lookups under the names the loan summaries join: each loan
-- is an item out on its issue to a person.
CREATE VIEW Trans AS
SELECT t.TRAN_ID AS ItemNumber, c.isbn AS CatSource, c.lib_code AS LibraryCode, t.TRAN_ID AS CurrentIssueId,
    t.PERSON_ID AS CurrentIssue, t.DateBorrowed AS Date_Out, t.DateReturned AS Date_Returned,
    t.DateReturned IS NOT NULL AS Returned,
    (SELECT COUNT(*) FROM tblRenewals r WHERE r.TrnId = t.TRAN_ID) AS Renewals, t.Damaged AS IsDamaged,
    t.DateLost IS NOT NULL AS IsLost, t.DateLost
FROM tblTrans t
    INNER JOIN catalogue c ON c.barcode = t.Barcode;

CREATE VIEW Books AS SELECT Isbn AS CatSource FROM RefBook;

CREATE VIEW Issues AS SELECT TRAN_ID AS IssueId, PERSON_ID AS PersonId FROM tblTrans;

CREATE VIEW Lookup_Libraries AS
SELECT LIBRARY_CODE AS Code, DESCRIPTION AS Description, SORT_ORDER AS SortOrder FROM ABRA_BD_LIBRARY;

CREATE VIEW Lookup_Years AS
SELECT YEAR_NO AS [Year], YEAR_CODE AS YearCode, DESCRIPTION AS Description, SORT_ORDER AS SortOrder FROM ABRA_BD_YEAR;

CREATE VIEW Lookup_Genders AS
SELECT GENDER AS Code, DESCRIPTION AS Description, SORT_ORDER AS SortOrder FROM BD_GENDER;

-- Each class with its loans out, those overdue and the most days any is overdue.
CREATE VIEW Bd_ClassViewModel AS
SELECT c.ClsCode, c.Description, c.SortOrder, c.DeletedInd,
    COUNT(t.TRAN_ID) AS BooksOut,
    COUNT(CASE WHEN t.DueDate < datetime('now', 'localtime') THEN 1 END) AS BooksOverdue,
    COALESCE(MAX(CASE WHEN t.DueDate < datetime('now', 'localtime')
        THEN CAST(julianday('now', 'localtime') - julianday(t.DueDate) AS INTEGER) END), 0) AS MaxDaysOverdue
FROM Bd_Class c
    LEFT JOIN tblTrans t ON t.CLAS_CODE = c.ClsCode AND t.DateReturned IS NULL AND t.DateLost IS NULL
GROUP BY c.ClsCode, c.Description, c.SortOrder, c.DeletedInd;

-- Loans not returned or lost whose due date has passed.
CREATE VIEW v_is_overdue_books AS
SELECT c.isbn AS isbn, t.Barcode AS barcode, b.Title AS title, b.Author AS author, t.PERSON_ID AS b_person_id,
    t.FIRST_NAMES AS b_first_names, t.SURNAME AS b_surname, t.CLAS_CODE AS b_cls_code, t.YEAR_CODE AS b_year_code,
    t.YEAR_NO AS year_no, c.lib_code AS library_code, c.locn_code AS locn_code, b.ClassCode AS class_code,
    t.DateBorrowed AS date_borrowed, t.DueDate AS due_date,
    CAST(julianday('now', 'localtime') - julianday(t.DueDate) AS INTEGER) AS days_overdue,
    b.Price AS price, NULL AS library_sort_order, l.sort_order AS locn_sort_order
FROM tblTrans t
    INNER JOIN catalogue c ON c.barcode = t.Barcode
    INNER JOIN RefBook b ON b.Isbn = c.isbn
    LEFT JOIN t_is_location l ON l.library_code = c.lib_code AND l.locn_code = c.locn_code
WHERE t.DateReturned IS NULL AND t.DateLost IS NULL AND t.DueDate < datetime('now', 'localtime');

-- Every copy with its book, lookups and, while it is out, the loan and borrower.
CREATE VIEW CatalogueView AS
SELECT c.barcode AS Barcode, c.isbn AS ISBN, b.Title, c.cat_sts_code AS CatStsCode, t.DueDate,
    c.reference_ind AS ReferenceInd, b.YearNoMinAllowed, c.lib_code AS LibraryCode, c.locn_code AS LocnCode,
    lib.lib_desc AS LibraryDescription, l.location_description AS LocnDescription, b.Author, b.ClassCode,
    b.SubjectDescription, b.FormatCode, b.MediaCode, b.SchemeCode, s.Description AS SchemeDescription,
    NULL AS FormatDescription, m.DESCRIPTION AS MediaDescription, b.SeriesDescription, b.LevelNumber AS LevelNo,
    b.PublisherName, b.PublicationYear, b.Price, c.created_by AS CreatedBy, c.date_created AS DateCreated,
    c.updated_by AS UpdatedBy, c.last_updated AS LastUpdated, c.source_library AS SourceLibrary,
    t.FIRST_NAMES AS FirstNames, t.SURNAME AS Surname, t.CLAS_CODE AS ClsCode, cls.Description AS ClsDescription,
    b.SubjectDescription2, b.ClassCode2, b.Illustrator, b.AccelReaderRef
FROM catalogue c
    INNER JOIN RefBook b ON b.Isbn = c.isbn
    LEFT JOIN refScheme s ON s.SchemeCode = b.SchemeCode
    LEFT JOIN ABRA_BD_MEDIA m ON m.MEDIA_CODE = b.MediaCode
    LEFT JOIN library lib ON lib.lib_code = c.lib_code
    LEFT JOIN t_is_location l ON l.library_code = c.lib_code AND l.locn_code = c.locn_code
    LEFT JOIN tblTrans t ON t.Barcode = c.barcode AND t.DateReturned IS NULL AND t.DateLost IS NULL
    LEFT JOIN Bd_Class cls ON cls.ClsCode = t.CLAS_CODE;

-- The copies as entered on the add-books screen, with their book.
CREATE VIEW _AddBooksView AS
SELECT b.Isbn AS IsbnCode, b.Title, b.Author, b.ClassCode, b.SubjectDescription AS SubjDescription, b.MediaCode,
    b.SchemeCode, s.Description AS SchemeDesc, b.Isbn10, b.Illustrator, b.AccelReaderRef, c.barcode AS Barcode,
    c.cat_sts_code AS CatStsCode, c.lib_code AS LibraryCode, c.locn_code AS LocnCode, c.created_by AS CreatedBy,
    c.date_created AS DateCreated, c.updated_by AS UpdatedBy, c.last_updated AS LastUpdated
FROM catalogue c
    INNER JOIN RefBook b ON b.Isbn = c.isbn
    LEFT JOIN refScheme s ON s.SchemeCode = b.SchemeCode;

-- Loans of each book by the day they were made, per library and location.
CREATE VIEW refBookTransView AS
SELECT b.Isbn, b.Title, b.Author, c.lib_code AS libraryCode, c.locn_code AS LocnCode, b.ClassCode,
    b.SubjectDescription, b.PublicationYear, datetime(date(t.DateBorrowed)) AS TransactionDate,
    COUNT(DISTINCT c.barcode) AS BookCount, COUNT(t.TRAN_ID) AS TransCount,
    (SELECT COUNT(*) FROM tblRenewals r INNER JOIN tblTrans rt ON rt.TRAN_ID = r.TrnId
        INNER JOIN catalogue rc ON rc.barcode = rt.Barcode WHERE rc.isbn = b.Isbn) AS TransRenewalCount,
    MAX(t.DateBorrowed) AS LastBorrowed, MIN(t.DateBorrowed) AS FirstBorrowed, MIN(c.date_created) AS FirstDateCreated,
    cs.SearchInd AS IsActive
FROM RefBook b
    INNER JOIN catalogue c ON c.isbn = b.Isbn
    LEFT JOIN Bd_CatalogueStatus cs ON cs.CatStsCode = c.cat_sts_code
    LEFT JOIN tblTrans t ON t.Barcode = c.barcode
GROUP BY b.Isbn, b.Title, b.Author, c.lib_code, c.locn_code, b.ClassCode, b.SubjectDescription, b.PublicationYear,
    datetime(date(t.DateBorrowed));

-- The Dewey ranges the stock reports group copies by.
CREATE VIEW ResourceSubjectGroupView AS
SELECT DeweyNoFrom AS SubjectParentGroupingNo, DeweyNoFrom, DeweyNoTo, Description FROM Bd_DeweyColour;

-- The borrowers (pupils and staff), by PersonId; the loan summaries read them as People too.
CREATE TABLE People (
    PersonId INTEGER PRIMARY KEY,
    FirstNames TEXT COLLATE NOCASE,
    Surname TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    Gender TEXT COLLATE NOCASE,
    ClsCode TEXT COLLATE NOCASE NOT NULL DEFAULT '',
    ClsCodeNextYear TEXT COLLATE NOCASE,
    DeletedInd BIT NOT NULL DEFAULT 0,
    Notes TEXT COLLATE NOCASE,
    Barcode TEXT COLLATE NOCASE,
    Username TEXT COLLATE NOCASE,
    PasswordHash TEXT COLLATE NOCASE,
    BooksAllowed INTEGER,
    ReservationsAllowed INTEGER,
    RenewalsAllowed INTEGER,
    LossesAllowed INTEGER,
    DateCreated DATETIME,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

CREATE TABLE BorrowerFeePaid (
    BorrowerFeePaidId INTEGER PRIMARY KEY,
    PersonId INTEGER NOT NULL,
    PaymentTypeCode TEXT COLLATE NOCASE,
    PaidDate DATETIME NOT NULL,
    FeePaidAmount CURRENCY NOT NULL DEFAULT 0,
    Notes TEXT COLLATE NOCASE,
    Barcode TEXT COLLATE NOCASE,
    Approved BIT NOT NULL DEFAULT 0,
    DateCreated DATETIME NOT NULL,
    CreatedBy TEXT COLLATE NOCASE,
    LastUpdated DATETIME,
    UpdatedBy TEXT COLLATE NOCASE
);

-- Each payment with its borrower, class and, for a lost book, the book's title.
CREATE VIEW BorrowerFeePaidViewModel AS
SELECT f.*, p.ClsCode, cls.Description AS ClsDescription, p.FirstNames AS BorrowerFirstNames,
    p.Surname AS BorrowerSurname, b.Title AS BookTitle
FROM BorrowerFeePaid f
    LEFT JOIN People p ON p.PersonId = f.PersonId
    LEFT JOIN Bd_Class cls ON cls.ClsCode = p.ClsCode
    LEFT JOIN catalogue c ON c.barcode = f.Barcode
    LEFT JOIN RefBook b ON b.Isbn = c.isbn;

-- Each borrower with the loans out, those overdue, the most days any is overdue, whether an
-- approved fee is paid and the last day a book was borrowed.
CREATE VIEW BorrowerViewModel AS
SELECT p.PersonId, p.FirstNames, p.Surname, p.DeletedInd, p.ClsCode,
    COUNT(t.TRAN_ID) AS BooksOut,
    COUNT(CASE WHEN t.DueDate < datetime('now', 'localtime') THEN 1 END) AS BooksOverdue,
    COALESCE(MAX(CASE WHEN t.DueDate < datetime('now', 'localtime')
        THEN CAST(julianday('now', 'localtime') - julianday(t.DueDate) AS INTEGER) END), 0) AS MaxDaysOverdue,
    EXISTS (SELECT 1 FROM BorrowerFeePaid f WHERE f.PersonId = p.PersonId AND f.Approved = 1) AS HasPaid,
    (SELECT MAX(u.DateBorrowed) FROM tblTrans u WHERE u.PERSON_ID = p.PersonId) AS LastUsedDate
FROM People p
    LEFT JOIN tblTrans t ON t.PERSON_ID = p.PersonId AND t.DateReturned IS NULL AND t.DateLost IS NULL
GROUP BY p.PersonId, p.FirstNames, p.Surname, p.DeletedInd, p.ClsCode;

-- Copies set aside for a time after their return, each at most once open (not yet removed).
CREATE TABLE BookQuarantine (
    BookQuarantineId INTEGER PRIMARY KEY,
    Barcode TEXT COLLATE NOCASE NOT NULL,
    DateQuarantined DATETIME NOT NULL,
    QuarantinedBy TEXT COLLATE NOCASE,
    QuarantineUntilDate DATETIME NOT NULL,
    LibraryCode TEXT COLLATE NOCASE,
    LocnCode TEXT COLLATE NOCASE,
    OriginalLocnCode TEXT COLLATE NOCASE,
    DateRemovedFromQuarantine DATETIME,
    RemovedFromQuarantineBy TEXT COLLATE NOCASE,
    Notes TEXT COLLATE NOCASE
);

CREATE VIEW BookQuarantineViewModel AS
SELECT q.*, c.isbn AS Isbn, b.Title, b.Author
FROM BookQuarantine q
    LEFT JOIN catalogue c ON c.barcode = q.Barcode
    LEFT JOIN RefBook b ON b.Isbn = c.isbn;

CREATE TABLE BookRequest (
    BookRequestId INTEGER PRIMARY KEY,
    RequestDate DATETIME NOT NULL,
    RequestedBy TEXT COLLATE NOCASE,
    PersonId INTEGER,
    BookTitle TEXT COLLATE NOCASE,
    ISBN TEXT COLLATE NOCASE,
    Notes TEXT COLLATE NOCASE
);

-- The requests for each book, with the earliest.
CREATE VIEW BookRequestSummaryView AS
SELECT BookTitle, ISBN AS Isbn, MIN(RequestDate) AS EarliestDateRequested, COUNT(*) AS RequestCount
FROM BookRequest
GROUP BY BookTitle, ISBN;

-- Each book with its searchable copies, the copies on loan and its reading level.
CREATE VIEW BookSearchViewModel AS
SELECT b.Isbn, b.Author, b.Title, b.SubjectDescription, b.ClassCode AS DeweyNo,
    (SELECT COUNT(*) FROM catalogue c INNER JOIN Bd_CatalogueStatus s ON s.CatStsCode = c.cat_sts_code
        WHERE c.isbn = b.Isbn AND s.SearchInd = 1) AS BooksActiveCount,
    (SELECT COUNT(*) FROM tblTrans t INNER JOIN catalogue c ON c.barcode = t.Barcode
        WHERE c.isbn = b.Isbn AND t.DateReturned IS NULL AND t.DateLost IS NULL) AS BooksOnLoanCount,
    b.LevelNumber AS LevelNo, r.LEVEL_NAME AS LevelName, r.YEAR_CODE AS LevelYearCode, b.Illustrator,
    b.SubjectDescription2, b.ClassCode2 AS DeweyNumber2, b.DateCreated, b.AccelReaderRef
FROM RefBook b
    LEFT JOIN ABRA_BD_READING_LEVEL r ON r.LEVEL_NO = b.LevelNumber;

-- Every loan with the book, copy, borrower, class, library and location; the circulation
-- screens filter it also by LocLibraryId, LocCode, BorSstId (the year) and DamageDate.
CREATE VIEW TransView AS
SELECT t.TRAN_ID AS TrnId, t.Barcode, t.PERSON_ID AS PersonId, t.FIRST_NAMES AS FirstNames, t.SURNAME AS Surname,
    t.DateBorrowed, t.DueDate, t.DateReturned, t.DateCreated, t.CreatedBy, t.LastUpdated, t.UpdatedBy,
    c.isbn AS Isbn, b.Title, b.Author, b.SubjectDescription, b.ClassCode, t.GENDER AS Gender, t.CLAS_CODE AS ClsCode,
    cls.Description AS ClsDescription, t.YEAR_CODE AS YearCode, t.YEAR_NO AS YearNo, t.DateLost, s.SearchInd,
    c.lib_code AS LibraryCode, lib.DESCRIPTION AS LibraryDescription, c.locn_code AS LocnCode,
    l.location_description AS LocnDescription, b.Price, lib.SORT_ORDER AS LibrarySortOrder, cls.SortOrder AS ClsSortOrder,
    l.sort_order AS LocnSortOrder, t.Damaged, t.DamageRecordedBy, t.DamageDateEntered, t.DamagedRepairable,
    t.ReturnedBy, t.LossRecordedBy, c.lib_code AS LocLibraryId, c.locn_code AS LocCode, t.YEAR_CODE AS BorSstId,
    t.DamageDateEntered AS DamageDate
FROM tblTrans t
    LEFT JOIN catalogue c ON c.barcode = t.Barcode
    LEFT JOIN RefBook b ON b.Isbn = c.isbn
    LEFT JOIN Bd_CatalogueStatus s ON s.CatStsCode = c.cat_sts_code
    LEFT JOIN ABRA_BD_LIBRARY lib ON lib.LIBRARY_CODE = c.lib_code
    LEFT JOIN t_is_location l ON l.library_code = c.lib_code AND l.locn_code = c.locn_code
    LEFT JOIN Bd_Class cls ON cls.ClsCode = t.CLAS_CODE;

-- The loans of books their borrower has not reviewed.
CREATE VIEW BorrowedNotReviewedViewModel AS
SELECT c.isbn AS Isbn, t.YEAR_CODE AS YearCode, t.CLAS_CODE AS ClsCode, cls.Description AS ClsDescription,
    t.PERSON_ID AS PersonId, t.FIRST_NAMES AS FirstNames, t.SURNAME AS Surname, t.DateBorrowed, t.DateReturned,
    t.DateLost, b.Title, b.Author, b.SubjectDescription AS SubjDescription
FROM tblTrans t
    INNER JOIN catalogue c ON c.barcode = t.Barcode
    INNER JOIN RefBook b ON b.Isbn = c.isbn
    LEFT JOIN Bd_Class cls ON cls.ClsCode = t.CLAS_CODE
WHERE NOT EXISTS (SELECT 1 FROM Reviews r WHERE r.Isbn = c.isbn AND r.PersonId = t.PERSON_ID);

-- The accounts the ODBC user repository lists: each user with its role (sysUsers), and the
-- profiles, users and roles alike, that may connect from outside (systems).
CREATE TABLE sysUsers (
    User_ID TEXT COLLATE NOCASE PRIMARY KEY,
    User_Desc TEXT COLLATE NOCASE
);

CREATE TABLE systems (
    USER_PROFILE TEXT COLLATE NOCASE PRIMARY KEY,
    External_Access_Allowed INTEGER NOT NULL DEFAULT 0
);
