# Builds the libraries, the stand-ins and the site's own assembly into 004_part/Bin/,
# then the unit tests and the web tests' captcha reader into build/; `make test` runs the unit tests and the web tests
# (the web tests need the site started: ./site.sh start).
MCS = mcs -nologo -warn:0 -debug -target:library
# sources and the assemblies they reference, from a rule's prerequisites
IN = $(addprefix -r:,$(filter %.dll,$^)) $(filter %.cs,$^)
BIN = 004_part/Bin
SRC = 004_part/src
FX = -r:System.Web -r:System.Data -r:System.Xml -r:System.Drawing -r:System.Configuration -r:System.Core -r:System.Xml.Linq

LIBS = $(BIN)/WebPagedLink.dll $(BIN)/WebPagedDataSet.dll $(BIN)/WebValidateCode.dll $(BIN)/WebSendMail.dll \
       $(BIN)/DrawImageMark.dll $(BIN)/WebSiteMapTree.dll $(BIN)/WebFilesTable.dll $(BIN)/HtmlTextFormat.dll \
       $(BIN)/WebMessageBox.dll $(BIN)/JetOleDb.dll $(BIN)/Interop.JRO.dll $(BIN)/FreeTextBox.dll

# Shared classes, the non-partial pages and controls, and the partial pages that declare their
# own control fields: ASP.NET can't compile these from a CodeFile (shared/DESIGN.md).
SITE_SRC = AdminCheck ApplicationInfo Common DataProvider HeaderTextInfo TextConvert WebSiteInfo global.asax EnumAdmin \
       Admin_Admin_Link Admin_Admin_Logout Admin_Admin_Logs Admin_Admin_ResetNum Admin_ArticleAdd.aspx \
       BigNewsList.ascx ClassNavList.ascx HitsList.ascx ImageNewsList.ascx LastNewsList.ascx LogoList.ascx \
       MapTree.ascx NavigateList.ascx PollList.ascx WeekHitsList.ascx HTMLMailSend.aspx NewsAdd.aspx VerifyImg.aspx \
       NewsList.aspx LinkEdit.aspx MemberLostPass.aspx aboutus.aspx

all: $(BIN)/NewsSite.dll build/UnitTests.dll build/ReadCaptcha.exe

$(BIN):
	mkdir -p $(BIN) build

$(BIN)/WebPagedLink.dll: $(wildcard WebPagedLink/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/JetOleDb.dll: stubs/OleDb.cs | $(BIN)
	$(MCS) -out:$@ $(FX) -r:Mono.Data.Sqlite $(IN)
$(BIN)/Interop.JRO.dll: stubs/JRO.cs | $(BIN)
	$(MCS) -out:$@ $(FX) -r:Mono.Data.Sqlite $(IN)
$(BIN)/WebPagedDataSet.dll: $(wildcard WebPagedDataSet/*/*.cs) $(BIN)/JetOleDb.dll | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/WebValidateCode.dll: $(wildcard WebValidateCode/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/WebSendMail.dll: $(wildcard WebSendMail/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/DrawImageMark.dll: $(wildcard DrawImageMark/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/WebSiteMapTree.dll: $(wildcard WebSiteMapTree/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/WebFilesTable.dll: $(wildcard WebFilesTable/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/HtmlTextFormat.dll: $(wildcard HtmlTextFormat/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/WebMessageBox.dll: $(wildcard WebMessageBox/*.cs) | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)
$(BIN)/FreeTextBox.dll: stubs/FreeTextBox.cs | $(BIN)
	$(MCS) -out:$@ $(FX) $(IN)

$(BIN)/NewsSite.dll: $(patsubst %,$(SRC)/%.cs,$(SITE_SRC)) $(LIBS)
	$(MCS) -out:$@ $(FX) $(IN)

build/UnitTests.dll: $(wildcard tests/unit/*.cs) $(LIBS)
	$(MCS) -out:$@ $(FX) -pkg:nunit -r:Mono.Data.Sqlite $(IN)

build/ReadCaptcha.exe: tests/web/ReadCaptcha.cs | $(BIN)
	mcs -nologo -r:System.Drawing -out:$@ $^

test: all
	MONO_PATH=$(BIN) nunit-console build/UnitTests.dll -nologo -noshadow -noresult
	/usr/bin/python3 -m pytest -q tests/web

clean:
	rm -rf $(BIN) build

.PHONY: all test clean
